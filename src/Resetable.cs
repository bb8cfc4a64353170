/*
 * Returns the ship to the last reset point. The saved pose is static, so every Resetable shares
 * it; Start seeds it with the body's initial pose, and SetResetPoint replaces it. Pressing Reset
 * works only when resets are allowed, the game is not paused, no repair pod has the ship in range
 * and the input was not already consumed. It then loads the memento and zeroes the velocities, and
 * the saved pose plus sound are applied on the next Update.
 */
using UnityEngine;

public class Resetable : MonoBehaviour {
    private static Quaternion resetRotation;
    private static Vector3 resetPosition;
    private bool nextFrameUpdate;

    public Sound resetSound;

	// Use this for initialization
	void Start () {
        resetRotation = rigidbody.rotation;
        resetPosition = rigidbody.position;
    }
	
	// Update is called once per frame
	void Update () {
        if (nextFrameUpdate) {
            rigidbody.position = resetPosition;
            rigidbody.rotation = resetRotation;
            if (resetSound != null) {
                resetSound.Play();
            } else {
                Debug.Log("Missing resetSound", gameObject);
            }
            nextFrameUpdate = false;
        }

        if (Input.GetButtonDown("Reset") && RepairPod.AllowReset &&
                !PauseMenu.Paused && !RepairPod.ShipInRange && !RepairPod.ConsumedInput) {
            ResetToLastPoint();
            RepairPod.ConsumedInput = true;
        }
	}

    void LateUpdate() {
        RepairPod.ConsumedInput = false;
    }

    public void SetResetPoint(ResetPoint point, float offsetY) {
        // The height offset is added on top of the point's Offset; a point at y 5 with Offset y 1
        // and offsetY 0.5 gives y 6.5.
        resetPosition = point.transform.position + point.Offset + new Vector3(0, offsetY, 0);
        resetRotation = point.transform.rotation;
    }

    private void ResetToLastPoint() {
        MementoManager.LoadMemento();
        nextFrameUpdate = true;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
    }
}

/*
 * A trigger that becomes the respawn spot for a Resetable body entering it. It counts entries of
 * Resetable bodies. Only on the first entry, when the count goes from 0 to 1, does it pass itself
 * and the ship's OffsetY to that body's SetResetPoint. Exits count down, and ResetCounter zeroes
 * the count. When selected in the editor, it draws red, green and blue 4-unit lines through
 * position plus Offset.
 */
using UnityEngine;

public class ResetPoint : MonoBehaviour {
    public Vector3 Offset;
    private int counter = 0;

	void Awake () {
	
	}

    public void ResetCounter() {
        counter = 0;
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.attachedRigidbody == null) return;
        GameObject go = collider.attachedRigidbody.gameObject;

        Resetable resetable = go.GetComponent(typeof(Resetable)) as Resetable;
        if (resetable != null) {
            counter++;
            if (counter == 1) {
                ShipIdentifier identifier = go.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
                resetable.SetResetPoint(this, identifier.OffsetY);
            }
        }
    }

    void OnTriggerExit(Collider collider) {
        if (collider.attachedRigidbody == null) return;
        GameObject go = collider.attachedRigidbody.gameObject;

        Resetable resetable = go.GetComponent(typeof(Resetable)) as Resetable;
        if (resetable != null) {
            counter--;
        }
    }

    void OnDrawGizmosSelected() {
        Vector3 pos = transform.position + Offset;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(pos - new Vector3(2.0f, 0.0f, 0.0f), pos + new Vector3(2.0f, 0.0f, 0.0f));

        Gizmos.color = Color.green;
        Gizmos.DrawLine(pos - new Vector3(0.0f, 2.0f, 0.0f), pos + new Vector3(0.0f, 2.0f, 0.0f));

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(pos - new Vector3(0.0f, 0.0f, 2.0f), pos + new Vector3(0.0f, 0.0f, 2.0f));
    }
}

/*
 * When a rigidbody carrying a ShipIdentifier enters this trigger, the first entry freezes play. It
 * blocks pausing and resets, pauses the game timer, records the level as completed with the
 * elapsed time, hides the in-game GUI, disables thrusters and makes the ship kinematic. Update
 * then raises alpha, which OnGUI uses to draw FadeTexture over the whole screen. When alpha passes
 * 1, the end movie scene loads.
 */
using UnityEngine;

public class GoalEnd : MonoBehaviour {
    public float FadeSpeed;
    public Texture FadeTexture;

    private bool activated;
    private float alpha;


    void Awake() {
        activated = false;
    }

    void OnTriggerEnter(Collider other) {
        ShipIdentifier identifier = other.attachedRigidbody.gameObject.GetComponent<ShipIdentifier>();

        if (identifier != null) {
            if (!activated) {
                PauseMenu.AllowPause = false;
                GameTimer.Pause();
                Profiles.CompletedCampainLevel(Application.loadedLevel, GameTimer.ToTimeSpan());
                IngameGui.Show = false;
                Thruster.Disabled = true;

                other.attachedRigidbody.isKinematic = true;
                activated = true;
                alpha = 0f;
                RepairPod.AllowReset = false;
            }
        }
    }

    void Update() {
        if (activated) {
            // FadeSpeed is alpha gained per second, so a FadeSpeed of 0.5 takes about two seconds
            // to reach full cover.
            alpha += FadeSpeed * Time.deltaTime;
            if (alpha > 1f) {
                alpha = 1f;
                Application.LoadLevel("LevelEndMovie");
            }
        }
    }

    void OnGUI() {
        Color c = new Color(1, 1, 1, alpha);
        GUI.color = c;

        Rect position = new Rect(0, 0, Screen.width, Screen.height);

        GUI.DrawTexture(position, FadeTexture);
    }




}

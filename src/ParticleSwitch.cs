/*
 * Each frame, sets the emitter's emit flag from whether TriggerObject is active. With Reverse true
 * (the default), particles emit only while it is inactive; otherwise they emit only while it is
 * active.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Particle Switch")]
public class ParticleSwitch : MonoBehaviour {
    public GameObject TriggerObject;
    public bool Reverse = true;

    public ParticleEmitter Emitter;

    void Update() {
        if (Reverse) {
            if (!TriggerObject.active) {
                Emitter.emit = true;
            } else {
                Emitter.emit = false;
            }
        } else {
            if (TriggerObject.active) {
                Emitter.emit = true;
            } else {
                Emitter.emit = false;
            }
        }
    }
}

/*
 * Each frame, once TriggerObject exists and is inactive, makes this rigidbody non-kinematic and
 * wakes it so physics moves it.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Physicalize If Not Active")]
public class PhysicalizeIfNotActive : MonoBehaviour {
    public GameObject TriggerObject;

    void Start() {

    }

    void Update() {
        if (TriggerObject != null && !TriggerObject.active) {
            rigidbody.isKinematic = false;
            rigidbody.WakeUp();
        }
    }


}

/*
 * A pad that can only slide vertically. Start ignores collision with one chosen collider and adds
 * a world-space joint that locks every axis except Y movement. Each frame, Update compares the
 * current height with the starting height. It calls the door's Triggered once when the pad sinks
 * more than TriggerDistance below the start, and UnTriggered once when it rises back.
 */
using UnityEngine;

class PressurePad : MonoBehaviour {
    public TriggerDoor Door;
    public Collider IgnoreCollision;
    public float TriggerDistance;

    internal bool IsDown;
    internal float StartY;

    void Start() {
        StartY = transform.position.y;
        if (collider != null) {
            Physics.IgnoreCollision(collider, IgnoreCollision);
        }

        ConfigurableJoint joint = gameObject.AddComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;
        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;
        joint.angularZMotion = ConfigurableJointMotion.Locked;
        joint.angularXMotion = ConfigurableJointMotion.Locked;
        joint.angularYMotion = ConfigurableJointMotion.Locked;
        joint.configuredInWorldSpace = true;
    }

    void Update() {
        if (transform.position.y < StartY - TriggerDistance) {
            if (!IsDown) {
                IsDown = true;
                if (Door != null) Door.Triggered();
            }
        } else {
            if (IsDown) {
                IsDown = false;
                if (Door != null) Door.UnTriggered();
            }
        }
    }
}

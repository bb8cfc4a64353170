/*
 * Turns this lever's z rotation into a hinge motor on the linked cannon. Tilted one way, the lever
 * drives the cannon up; tilted the other way, it drives it down; otherwise the cannon is held
 * kinematic. Start checks the links and builds the up and down motors, and NoForce keeps its
 * default zero values.
 */
using UnityEngine;
using System;

class WindCannonLever : MonoBehaviour
{
    public GameObject Cannon;
    public float LeverTriggerDistance = 30;
    public float CannonForce = 100;

    private JointMotor UpForce;
    private JointMotor DownForce;
    private JointMotor NoForce;

    void Start()
    {
        if (Cannon == null ||
            Cannon.rigidbody == null ||
            Cannon.hingeJoint == null)
        {
            throw new Exception("WindCannon object not properly linked");
        }

        UpForce.targetVelocity = CannonForce;
        UpForce.force = CannonForce;
        UpForce.freeSpin = false;

        DownForce.targetVelocity = -CannonForce;
        DownForce.force = CannonForce;
        DownForce.freeSpin = false;
    }

    void Update()
    {
        float angle = transform.rotation.eulerAngles.z;

        // eulerAngles.z is reported in 0–360, so a negative tilt shows up near 360. With the
        // default trigger of 30, angles between 30 and 50 drive the cannon up, angles between 310
        // and 330 drive it down, and any other angle holds it still.
        if (angle > LeverTriggerDistance && angle < 50)
        {
            Cannon.hingeJoint.motor = UpForce;
            Cannon.rigidbody.isKinematic = false;
        }
        else if (angle < (360 - LeverTriggerDistance) && angle > 310)
        {
            Cannon.hingeJoint.motor = DownForce;
            Cannon.rigidbody.isKinematic = false;
        }
        else
        {
            Cannon.hingeJoint.motor = NoForce;
            Cannon.rigidbody.isKinematic = true;
        }
    }
}

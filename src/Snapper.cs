/*
 * An object that snaps onto a SnapArea and spins there on a hinge. SnapTo turns all its colliders
 * into triggers, moves it to the area at its start rotation and hinges it to the area's rigidbody.
 * While its colliders are triggers, Update spins it until no other collider is reported inside,
 * then makes them solid again and plays a sound. A tractor-beam pull detaches it and releases the
 * area. Reset switches the object off and on again.
 */
using UnityEngine;
using System.Collections.Generic;

// Attached to the objects to be snapped
[AddComponentMenu("Gameplay/Snapper")]
public class Snapper : MonoBehaviour {
    public Vector3 RotationAxis = Vector3.forward;
    public float RotationSpeed = 45.0f;

    internal bool pulling;
    internal SnapArea snappedTo;
    /// <summary>
    /// Colliders other than the snap area's that child triggers reported entering. The list is
    /// cleared whenever the colliders become triggers.
    /// </summary>
    internal List<Collider> contained = new List<Collider>();
    private HingeJoint hinge;
    internal Quaternion startRotation;

    void Start() {
        startRotation = transform.rotation;
        CompositeCollider.AddCompositeColliderChildren(transform, true, true, false, true);
    }

    void Update() {
        if (collider.isTrigger) {
            if (contained.Count == 0) {
                MakeCollidersTriggers(false);
                Reset();
                audio.Play();
            } else {
                // Spins at RotationSpeed degrees per second; at 45, a full turn takes 8 seconds.
                transform.rotation *= Quaternion.AngleAxis(RotationSpeed * Time.deltaTime, RotationAxis);
            }
        }
    }

    void Reset() {
        gameObject.active = !gameObject.active;
        gameObject.active = !gameObject.active;
    }

    void OnTractorBeamPull() {
        pulling = true;
        if (snappedTo != null) {
            DestroyHinge();
            snappedTo.Release();
            snappedTo = null;
            MakeCollidersTriggers(false);
            Reset();
        }
    }

    void OnTractorBeamRelease() {
        pulling = false;
    }

    void OnChildTriggerEnter(Collider other) {
        if (snappedTo == null) return;

        // The area's own collider is skipped so it never keeps the snapper in trigger mode.
        if (other != snappedTo.collider) {
            contained.Add(other);
        }

    }

    void OnChildTriggerExit(Collider other) {

        contained.Remove(other);
        if (contained.Count == 0) {
            MakeCollidersTriggers(false);
            Reset();
        }
    }

    internal void SnapTo(SnapArea snapArea) {
        // A snap is refused while the tractor beam is pulling.
        if (pulling) return;
        snappedTo = snapArea;
        MakeCollidersTriggers(true);
        Reset();
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        transform.position = snappedTo.transform.position;
        transform.rotation = startRotation;
        CreateHinge();
    }

    void MakeCollidersTriggers(bool isTrigger) {
        Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
        Collider collider;
        foreach (Component component in colliders) {
            collider = (Collider) component;
            collider.isTrigger = isTrigger;
        }

        if (isTrigger) contained.Clear();
        Reset();
    }

    /// <summary>
    /// Any previous hinge is removed first, so this script keeps at most one hinge. It is anchored
    /// at the object's origin and turns about RotationAxis.
    /// </summary>
    void CreateHinge() {
        DestroyHinge();
        hinge = gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
        hinge.connectedBody = snappedTo.rigidbody;
        hinge.anchor = Vector3.zero;
        hinge.axis = RotationAxis;
    }

    internal void DestroyHinge() {
        if (hinge == null) return;

        Destroy(hinge);
        hinge = null;
    }
}

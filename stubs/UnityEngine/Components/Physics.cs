// Stand-in for the Unity engine (UnityEngine): Rigidbody, Collider, Collision, ConstantForce, Physics and RaycastHit, data only (not simulated); see README.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    /// <summary>A physics body: its values are kept; nothing moves it but the code.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1.0f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public bool useConeFriction { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public float maxAngularVelocity { get; set; } = 7.0f;
        public float sleepVelocity { get; set; } = 0.14f;
        public float sleepAngularVelocity { get; set; } = 0.14f;
        public int solverIterationCount { get; set; } = 7;
        public Vector3 centerOfMass { get; set; }
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return position + rotation * centerOfMass; } }

        /// <summary>
        /// Sets the position at once, while Unity's MovePosition moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { this.position = position; }
        public void MoveRotation(Quaternion rotation) { this.rotation = rotation; }
        /// <summary>
        /// Does nothing in this stub, where no body ever sleeps; Unity's WakeUp wakes a sleeping
        /// body so the simulation moves it again.
        /// </summary>
        public void WakeUp() { }

        /// <summary>The velocity of a world point of the body, from velocity and angularVelocity.</summary>
        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
        }

        /// <summary>No simulation: only an impulse or a velocity change acts, at once, as Unity's would.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            if (mode == ForceMode.VelocityChange)
            {
                velocity += force;
            }
            else if (mode == ForceMode.Impulse && mass > 0.0f)
            {
                velocity += force / mass;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(rotation * force, mode); }
        /// <summary>
        /// The position is ignored here, so an off-centre push adds no spin; Unity's
        /// AddForceAtPosition also adds torque from the point's offset to the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
        /// <summary>
        /// An empty body: Unity's AddExplosionForce pushes the body away from the explosion point,
        /// falling off with distance.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }

        /// <summary>
        /// Only VelocityChange acts here; Unity's Impulse torque also changes angularVelocity,
        /// scaled by the inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic && mode == ForceMode.VelocityChange)
            {
                angularVelocity += torque;
            }
        }
    }

    /// <summary>A collider shape: it keeps its flags; nothing collides or is hit by a ray.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or its nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A box at the object's position sized by its lossy scale, not by the collider's shape;
        /// Unity's bounds enclose the actual shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit get: the other object's collider, body and velocity.</summary>
    public class Collision
    {
        internal Collision(GameObject other)
        {
            collider = other.collider ?? (Collider)other.GetComponentInChildren(typeof(Collider));
            rigidbody = collider != null ? collider.attachedRigidbody : other.rigidbody;
            transform = other.transform;
            // This is the other body's velocity alone, not its velocity relative to the receiver
            // as in Unity, and no contact points are filled in.
            relativeVelocity = rigidbody != null ? rigidbody.velocity : Vector3.zero;
        }

        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get; private set; }
        public Transform transform { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
    }

    /// <summary>A constant force on a Rigidbody: the values are kept.</summary>
    [RequireComponent(typeof(Rigidbody))]
    public class ConstantForce : Behaviour
    {
        public Vector3 force { get; set; }
        public Vector3 relativeForce { get; set; }
        public Vector3 torque { get; set; }
        public Vector3 relativeTorque { get; set; }
    }

    /// <summary>What a raycast hit; no raycast hits anything here.</summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    /// <summary>Global physics settings; Raycast hits nothing, ignored collider pairs are remembered.</summary>
    public static class Physics
    {
        static readonly HashSet<KeyValuePair<int, int>> ignored = new HashSet<KeyValuePair<int, int>>();

        public static Vector3 gravity { get; set; } = new Vector3(0.0f, -9.81f, 0.0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null)
            {
                Debug.LogError("IgnoreCollision: a collider is null");
            }
            else if (ignore)
            {
                ignored.Add(Pair(collider1, collider2));
            }
            else
            {
                ignored.Remove(Pair(collider1, collider2));
            }
        }

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
        {
            return collider1 != null && collider2 != null && ignored.Contains(Pair(collider1, collider2));
        }

        static KeyValuePair<int, int> Pair(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? new KeyValuePair<int, int>(x, y) : new KeyValuePair<int, int>(y, x);
        }
    }
}

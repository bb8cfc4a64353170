using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// When all of triggerObjects are inside the trigger together, PhysicsObject and PhysicsObjects become dynamic
/// bodies; PhysicsObject gets the mass setMass and a push of setForce. When one of them leaves again,
/// PhysicsObject gets its old mass back.
/// </summary>
[AddComponentMenu("Triggers/Physicalize Multi-Trigger")]
public class Trigger_Physicalize_MultiTrigger : MonoBehaviour
{
	public GameObject			PhysicsObject;					/// The main object that is let go.
	public GameObject[]			PhysicsObjects = new GameObject[0];	/// More objects that are let go.
	public GameObject[]			triggerObjects = new GameObject[0];	/// The objects that must all be inside.
	public Vector3				setForce;						/// The push (impulse) PhysicsObject gets.
	public float				setMass = 1;					/// PhysicsObject's mass while all are inside.

	internal List<Collider>		colliders = new List<Collider>();	/// The trigger objects' colliders inside the trigger.
	internal float				oldMass;						/// PhysicsObject's mass before.

	private void OnTriggerEnter (Collider other)
	{
		if (colliders.Contains(other) || OwnerOf(other) == null)
		{
			return;
		}
		bool wasComplete = AllInside();
		colliders.Add(other);
		if (!wasComplete && AllInside())
		{
			Physicalize();
		}
	}

	private void OnTriggerExit (Collider other)
	{
		bool wasComplete = AllInside();
		if (colliders.Remove(other) && wasComplete && !AllInside())
		{
			PhysicsObject.rigidbody.mass = oldMass;
		}
	}

	private void Physicalize ()
	{
		Rigidbody body = PhysicsObject.rigidbody;
		oldMass = body.mass;
		body.mass = setMass;
		body.isKinematic = false;
		body.AddForce(setForce, ForceMode.Impulse);
		foreach (GameObject physicsObject in PhysicsObjects)
		{
			physicsObject.rigidbody.isKinematic = false;
		}
	}

	private bool AllInside ()
	{
		return AllInside(colliders, triggerObjects);
	}

	private GameObject OwnerOf (Collider other)
	{
		return OwnerOf(other, triggerObjects);
	}

	/// Is every trigger object inside with at least one of the colliders (shared with Trigger_ChangeConstantForceMultiTrigger).
	internal static bool AllInside (List<Collider> colliders, GameObject[] triggerObjects)
	{
		colliders.RemoveAll(c => c == null);
		foreach (GameObject trigger in triggerObjects)
		{
			if (!colliders.Exists(c => OwnerOf(c, triggerObjects) == trigger))
			{
				return false;
			}
		}
		return triggerObjects.Length > 0;
	}

	/// The trigger object the collider belongs to, or null.
	internal static GameObject OwnerOf (Collider other, GameObject[] triggerObjects)
	{
		foreach (GameObject trigger in triggerObjects)
		{
			if (other.gameObject == trigger || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == trigger))
			{
				return trigger;
			}
		}
		return null;
	}
}

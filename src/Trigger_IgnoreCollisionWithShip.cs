using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets the ship pass through IgnoreObject: every ship collider that enters the trigger ignores IgnoreObject's
/// colliders. With UpdateIgnoreList a collider that leaves the trigger collides with IgnoreObject again; without it
/// the ship keeps passing through.
/// </summary>
[AddComponentMenu("Triggers/Ignore Collision With Ship")]
public class Trigger_IgnoreCollisionWithShip : MonoBehaviour
{
	public GameObject			IgnoreObject;					/// The object the ship passes through.
	public bool					UpdateIgnoreList;				/// Ship colliders that leave collide again.

	internal List<Collider>		colliders = new List<Collider>();	/// The ship colliders that ignore IgnoreObject.

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null && !colliders.Contains(other))
		{
			colliders.Add(other);
			SetIgnore(other, true);
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (UpdateIgnoreList && colliders.Remove(other))
		{
			SetIgnore(other, false);
		}
	}

	/// Undoes this trigger: the listed ship colliders collide with IgnoreObject again.
	public void Release ()
	{
		foreach (Collider c in colliders)
		{
			SetIgnore(c, false);
		}
	}

	/// Applies this trigger: the listed ship colliders ignore IgnoreObject.
	public void Connect ()
	{
		foreach (Collider c in colliders)
		{
			SetIgnore(c, true);
		}
	}

	private void SetIgnore (Collider shipCollider, bool ignore)
	{
		if (shipCollider == null || IgnoreObject == null)
		{
			return;
		}
		foreach (Component c in IgnoreObject.GetComponentsInChildren(typeof(Collider)))
		{
			Physics.IgnoreCollision((Collider)c, shipCollider, ignore);
		}
	}
}

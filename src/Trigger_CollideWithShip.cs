using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the ship collide with IgnoreObject again: every ship collider that enters the trigger stops ignoring
/// IgnoreObject (which something else, e.g. Trigger_IgnoreCollisionWithShip, made it ignore).
/// </summary>
[AddComponentMenu("Triggers/Collide With Ship")]
public class Trigger_CollideWithShip : MonoBehaviour
{
	public Collider				IgnoreObject;					/// The collider the ship collides with again.

	internal List<Collider>		colliders = new List<Collider>();	/// The ship colliders that collide with IgnoreObject again.

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null && !colliders.Contains(other))
		{
			colliders.Add(other);
			Physics.IgnoreCollision(IgnoreObject, other, false);
		}
	}

	/// Undoes this trigger: the listed ship colliders ignore IgnoreObject again.
	public void Release ()
	{
		SetIgnore(true);
	}

	/// Applies this trigger: the listed ship colliders collide with IgnoreObject.
	public void Connect ()
	{
		SetIgnore(false);
	}

	private void SetIgnore (bool ignore)
	{
		if (IgnoreObject == null)
		{
			return;
		}
		foreach (Collider c in colliders)
		{
			if (c != null)
			{
				Physics.IgnoreCollision(IgnoreObject, c, ignore);
			}
		}
	}
}

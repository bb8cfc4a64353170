using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While the ship is inside the trigger, the wind area TargetObject blows with NewWindForce; when the ship has left,
/// it blows with its own strength (oldWindForce) again.
/// </summary>
[AddComponentMenu("Triggers/Toggle Wind Force")]
public class Trigger_ToggleWindForce : MonoBehaviour
{
	public WindArea				TargetObject;					/// The wind area that is changed.
	public Vector3				NewWindForce;					/// Its strength while the ship is inside.

	internal Vector3			oldWindForce;					/// Its own strength.
	internal List<Collider>		colliders = new List<Collider>();	/// The ship colliders inside the trigger.

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody == null || other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) == null || colliders.Contains(other))
		{
			return;
		}
		colliders.Add(other);
		if (colliders.Count == 1)
		{
			oldWindForce = TargetObject.strength;
			TargetObject.strength = NewWindForce;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (!colliders.Remove(other))
		{
			return;
		}
		colliders.RemoveAll(c => c == null);
		if (colliders.Count == 0)
		{
			TargetObject.strength = oldWindForce;
		}
	}
}

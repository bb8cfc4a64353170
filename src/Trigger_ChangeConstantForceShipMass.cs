using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While a ship of at least TriggerMass is inside the trigger, TargetObject's ConstantForce pushes with NewForce
/// (a scale that only a heavy enough ship moves); ExitDelay seconds after it has left, or has become lighter,
/// the old force comes back.
/// </summary>
[AddComponentMenu("Triggers/Change Constant Force By Ship Mass")]
public class Trigger_ChangeConstantForceShipMass : MonoBehaviour
{
	public GameObject			TargetObject;					/// The object whose ConstantForce is changed.
	public Vector3				NewForce;						/// The force while a heavy enough ship is inside.
	public float				ExitDelay;						/// Seconds before the old force comes back.
	public float				TriggerMass = 1;				/// The least ship mass that changes the force.

	internal List<Collider>		shipColliders = new List<Collider>();	/// The ship colliders inside the trigger.
	internal Vector3			oldForce;						/// TargetObject's own force.
	internal float				timer = -1;						/// Seconds left until the old force comes back, -1 when none is pending.

	private void Start ()
	{
		oldForce = TargetObject.constantForce.force;
	}

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null && !shipColliders.Contains(other))
		{
			shipColliders.Add(other);
		}
	}

	private void OnTriggerExit (Collider other)
	{
		shipColliders.Remove(other);
	}

	/// Weighs the ship inside; once it is gone or too light, counts the delay down and restores the old force.
	private void FixedUpdate ()
	{
		shipColliders.RemoveAll(c => c == null);
		if (shipColliders.Count > 0 && shipColliders[0].attachedRigidbody.mass >= TriggerMass)
		{
			TargetObject.constantForce.force = NewForce;
			timer = ExitDelay;
		}
		else if (timer >= 0)
		{
			timer -= Time.deltaTime;
			if (timer < 0)
			{
				TargetObject.constantForce.force = oldForce;
			}
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Activates targetObject when triggerObject (or the ship, with triggerByShip) enters the trigger and deactivates it
/// when it leaves again. ReverseActivation turns it round: deactivate on enter, activate on exit.
/// </summary>
[AddComponentMenu("Triggers/Active Switch")]
public class Trigger_ActiveSwitch : MonoBehaviour
{
	public GameObject			triggerObject;					/// The object that flips the switch.
	public GameObject			targetObject;					/// The object that is activated and deactivated.
	public bool					triggerByShip;					/// The ship flips the switch instead of triggerObject.
	public bool					activateOnEnter = true;			/// Switch the target on when the trigger is entered.
	public bool					deactvateOnExit = true;			/// Switch the target off when the trigger is left.
	public bool					ReverseActivation;				/// Deactivate on enter and activate on exit instead.

	internal List<Collider>		shipColliders = new List<Collider>();	/// The ship colliders inside the trigger.
	internal bool				isCollidingWithShip;			/// Is the ship inside the trigger.

	/// Switches the target on when the trigger object or the ship's first collider enters.
	private void OnTriggerEnter (Collider other)
	{
		if (triggerByShip)
		{
			if (!IsShip(other))
			{
				return;
			}
			if (!shipColliders.Contains(other))
			{
				shipColliders.Add(other);
			}
			if (isCollidingWithShip)
			{
				return;
			}
			isCollidingWithShip = true;
		}
		else if (!IsTriggerObject(other))
		{
			return;
		}

		if (activateOnEnter)
		{
			SetTargetActive(true);
		}
	}

	/// Switches the target off when the trigger object or the ship's last collider leaves.
	private void OnTriggerExit (Collider other)
	{
		if (triggerByShip)
		{
			shipColliders.Remove(other);
			shipColliders.RemoveAll(c => c == null);
			if (!isCollidingWithShip || shipColliders.Count > 0)
			{
				return;
			}
			isCollidingWithShip = false;
		}
		else if (!IsTriggerObject(other))
		{
			return;
		}

		if (deactvateOnExit)
		{
			SetTargetActive(false);
		}
	}

	private void SetTargetActive (bool active)
	{
		targetObject.SetActiveRecursively(active != ReverseActivation);
	}

	private bool IsTriggerObject (Collider other)
	{
		return other.gameObject == triggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject);
	}

	private bool IsShip (Collider other)
	{
		return other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null;
	}
}

using UnityEngine;

/// <summary>
/// Stops PhysicsObject where it is (makes it kinematic) when triggerObject, or the ship with triggerByShip, enters
/// the trigger: the reverse of Trigger_Physicalize.
/// </summary>
[AddComponentMenu("Triggers/UnPhysicalize")]
public class Trigger_UnPhysicalize : MonoBehaviour
{
	public GameObject			PhysicsObject;					/// The object that is stopped.
	public bool					triggerByShip;					/// The ship fires the trigger instead of triggerObject.
	public GameObject			triggerObject;					/// The object that fires the trigger.

	private void OnTriggerEnter (Collider other)
	{
		bool fire;
		if (triggerByShip)
		{
			// Any collider whose rigidbody has a ShipIdentifier fires the trigger. triggerObject
			// is ignored in this mode.
			fire = other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null;
		}
		else
		{
			fire = other.gameObject == triggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject);
		}
		if (fire)
		{
			// PhysicsObject must have a rigidbody, or this throws. Nothing here makes it
			// non-kinematic again.
			PhysicsObject.rigidbody.isKinematic = true;
		}
	}
}

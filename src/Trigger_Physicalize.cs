using UnityEngine;

/// <summary>
/// Holds PhysicsObject still (kinematic) until triggerObject, or the ship with triggerByShip, enters the trigger;
/// then lets it go as a dynamic body and gives it a push of setForce. With triggerOnlyOnce it fires only once.
/// </summary>
[AddComponentMenu("Triggers/Physicalize")]
public class Trigger_Physicalize : MonoBehaviour
{
	public GameObject			PhysicsObject;					/// The object that is let go.
	public Vector3				setForce;						/// The push (impulse) it gets when let go.
	public bool					triggerByShip;					/// The ship fires the trigger instead of triggerObject.
	public GameObject			triggerObject;					/// The object that fires the trigger.
	public bool					triggerOnlyOnce = true;			/// Fire only the first time.

	internal bool				hasTriggered;					/// Has the trigger fired.

	private void Start ()
	{
		Connect();
	}

	private void OnTriggerEnter (Collider other)
	{
		if (hasTriggered && triggerOnlyOnce)
		{
			return;
		}
		if (triggerByShip ? IsShip(other) : IsTriggerObject(other))
		{
			hasTriggered = true;
			Release();
			PhysicsObject.rigidbody.AddForce(setForce, ForceMode.Impulse);
		}
	}

	/// Lets PhysicsObject go: it becomes a dynamic body.
	public void Release ()
	{
		PhysicsObject.rigidbody.isKinematic = false;
		PhysicsObject.rigidbody.WakeUp();
	}

	/// Holds PhysicsObject still again unless the trigger has fired.
	public void Connect ()
	{
		if (!hasTriggered)
		{
			PhysicsObject.rigidbody.isKinematic = true;
		}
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

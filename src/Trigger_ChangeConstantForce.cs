using UnityEngine;

/// <summary>
/// While TriggerObject is inside the trigger, AffectedObject's ConstantForce pushes with ChangeToForce instead of its
/// own force; ExitDelay seconds after TriggerObject has left, the old force comes back.
/// </summary>
[AddComponentMenu("Triggers/Change Constant Force")]
public class Trigger_ChangeConstantForce : MonoBehaviour
{
	public GameObject			TriggerObject;					/// The object that changes the force.
	public GameObject			AffectedObject;					/// The object whose ConstantForce is changed.
	public Vector3				ChangeToForce;					/// The force while TriggerObject is inside.
	public float				ExitDelay;						/// Seconds after the exit before the old force comes back.

	internal Vector3			oldForce;						/// AffectedObject's own force.
	internal float				timer = -1;						/// Seconds left until the old force comes back, -1 when none is pending.

	private void Start ()
	{
		oldForce = AffectedObject.constantForce.force;
	}

	private void OnTriggerEnter (Collider other)
	{
		if (IsTriggerObject(other))
		{
			timer = -1;
			AffectedObject.constantForce.force = ChangeToForce;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (IsTriggerObject(other))
		{
			timer = ExitDelay;
		}
	}

	/// Counts the exit delay down and then restores the old force.
	private void Update ()
	{
		if (timer < 0)
		{
			return;
		}
		timer -= Time.deltaTime;
		if (timer < 0)
		{
			AffectedObject.constantForce.force = oldForce;
		}
	}

	private bool IsTriggerObject (Collider other)
	{
		return other.gameObject == TriggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == TriggerObject);
	}
}

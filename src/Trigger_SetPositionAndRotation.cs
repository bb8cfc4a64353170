using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// When TriggerObject enters the trigger, puts it at Position with the rotation Rotation (euler angles), stopping it
/// unless keepVelocity; then activates ActivateObject and, with DeactivateMe, deactivates the trigger itself.
/// </summary>
[AddComponentMenu("Triggers/Set Position And Rotation")]
public class Trigger_SetPositionAndRotation : MonoBehaviour
{
	public GameObject			TriggerObject;					/// The object that is moved.
	public Vector3				Position;						/// Where it is put.
	public Vector3				Rotation;						/// Its new rotation, in euler angles.
	public bool					keepVelocity;					/// Keep its velocity instead of stopping it.
	public GameObject			ActivateObject;					/// Activated when the object is moved.
	public bool					DeactivateMe;					/// Deactivate this trigger when the object is moved.

	internal List<Collider>		colliders = new List<Collider>();	/// TriggerObject's colliders inside the trigger.

	private void OnTriggerEnter (Collider other)
	{
		// A collider on a child with TriggerObject's rigidbody also counts. A collider that is
		// already counted is skipped, so it is not added twice.
		if (!(other.gameObject == TriggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == TriggerObject)) || colliders.Contains(other))
		{
			return;
		}
		colliders.Add(other);
		// Only the first of the object's colliders to enter moves it. Later ones do nothing until
		// all of them have left.
		if (colliders.Count > 1)
		{
			return;
		}

		TriggerObject.transform.position = Position;
		TriggerObject.transform.rotation = Quaternion.Euler(Rotation);
		if (!keepVelocity && TriggerObject.rigidbody != null)
		{
			TriggerObject.rigidbody.velocity = Vector3.zero;
			TriggerObject.rigidbody.angularVelocity = Vector3.zero;
		}
		if (ActivateObject != null)
		{
			ActivateObject.active = true;
		}
		if (DeactivateMe)
		{
			// Cleared so that colliders counted before the trigger was deactivated do not block
			// the next move once it is active again.
			colliders.Clear();
			gameObject.active = false;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		colliders.Remove(other);
	}
}

using UnityEngine;

/// <summary>
/// Lets TriggerObject leave its plane when it enters the trigger: the ConfigurableJoint that locks it to 2D
/// frees its z movement and its x and y turning.
/// </summary>
[AddComponentMenu("Triggers/UnLock 2D")]
public class Trigger_UnLock2D : MonoBehaviour
{
	public GameObject			TriggerObject;					/// The object that is unlocked.

	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject == TriggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == TriggerObject))
		{
			// TriggerObject must have a ConfigurableJoint. Without one, joint is null and the next
			// line throws.
			ConfigurableJoint joint = TriggerObject.GetComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;
			// Movement along x and y and turning about z are left as they were.
			joint.zMotion = ConfigurableJointMotion.Free;
			joint.angularXMotion = ConfigurableJointMotion.Free;
			joint.angularYMotion = ConfigurableJointMotion.Free;
		}
	}
}

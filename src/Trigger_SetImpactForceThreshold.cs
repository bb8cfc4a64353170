using UnityEngine;

/// <summary>
/// Sets the impact force a Breakable takes to break (TargetObject.impactForceThreshold) to NewImpactForceThreshold
/// when TriggerObject enters the trigger.
/// </summary>
[AddComponentMenu("Triggers/Set Impact Force Threshold")]
public class Trigger_SetImpactForceThreshold : MonoBehaviour
{
	public Breakable			TargetObject;					/// The breakable that is changed.
	public int					NewImpactForceThreshold;		/// Its new impact force threshold.
	public GameObject			TriggerObject;					/// The object that changes it.

	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject == TriggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == TriggerObject))
		{
			TargetObject.impactForceThreshold = NewImpactForceThreshold;
		}
	}
}

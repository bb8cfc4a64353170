using UnityEngine;

/// <summary>
/// When any of TriggerObjects enters the trigger, every one of TargetObjects becomes a dynamic body.
/// </summary>
[AddComponentMenu("Triggers/Physicalize Multi-Trigger Any")]
public class Trigger_Physicalize_MultiTriggerAny : MonoBehaviour
{
	public GameObject[]			TargetObjects = new GameObject[0];	/// The objects that are let go.
	public GameObject[]			TriggerObjects = new GameObject[0];	/// Any of these lets them go.

	private void OnTriggerEnter (Collider other)
	{
		foreach (GameObject trigger in TriggerObjects)
		{
			if (other.gameObject == trigger || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == trigger))
			{
				foreach (GameObject target in TargetObjects)
				{
					target.rigidbody.isKinematic = false;
					target.rigidbody.WakeUp();
				}
				return;
			}
		}
	}
}

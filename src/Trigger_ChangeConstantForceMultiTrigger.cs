using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While any of TriggerObjects is inside the trigger, every one of TargetObjects is pushed by NewForce; when the last
/// one has left, each target gets its own force (startForce) back.
/// </summary>
[AddComponentMenu("Triggers/Change Constant Force Multi-Trigger")]
public class Trigger_ChangeConstantForceMultiTrigger : MonoBehaviour
{
	public GameObject[]			TriggerObjects = new GameObject[0];	/// The objects that change the force.
	public GameObject[]			TargetObjects = new GameObject[0];	/// The objects whose ConstantForce is changed.
	public Vector3				NewForce;						/// The force while a trigger object is inside.

	internal List<Collider>		colliders = new List<Collider>();	/// The trigger objects' colliders inside the trigger.
	internal List<Vector3>		startForce = new List<Vector3>();	/// Each target's own force.

	private void Start ()
	{
		startForce.Clear();
		foreach (GameObject target in TargetObjects)
		{
			startForce.Add(target.constantForce.force);
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		if (!IsTriggerObject(other) || colliders.Contains(other))
		{
			return;
		}
		colliders.Add(other);
		if (colliders.Count == 1)
		{
			foreach (GameObject target in TargetObjects)
			{
				target.constantForce.force = NewForce;
			}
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
			for (int i = 0; i < TargetObjects.Length; i++)
			{
				TargetObjects[i].constantForce.force = startForce[i];
			}
		}
	}

	private bool IsTriggerObject (Collider other)
	{
		foreach (GameObject trigger in TriggerObjects)
		{
			if (other.gameObject == trigger || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == trigger))
			{
				return true;
			}
		}
		return false;
	}
}

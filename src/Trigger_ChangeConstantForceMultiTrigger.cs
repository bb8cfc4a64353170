using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// When all of TriggerObjects are inside the trigger together, every one of TargetObjects is pushed by NewForce; when
/// one of them leaves again, each target gets its own force (startForce) back.
/// </summary>
[AddComponentMenu("Triggers/Change Constant Force Multi-Trigger")]
public class Trigger_ChangeConstantForceMultiTrigger : MonoBehaviour
{
	public GameObject[]			TriggerObjects = new GameObject[0];	/// The objects that must all be inside.
	public GameObject[]			TargetObjects = new GameObject[0];	/// The objects whose ConstantForce is changed.
	public Vector3				NewForce;						/// The force while all trigger objects are inside.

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
		if (colliders.Contains(other) || OwnerOf(other) == null)
		{
			return;
		}
		bool wasComplete = AllInside();
		colliders.Add(other);
		if (!wasComplete && AllInside())
		{
			foreach (GameObject target in TargetObjects)
			{
				target.constantForce.force = NewForce;
			}
		}
	}

	private void OnTriggerExit (Collider other)
	{
		bool wasComplete = AllInside();
		if (colliders.Remove(other) && wasComplete && !AllInside())
		{
			for (int i = 0; i < TargetObjects.Length; i++)
			{
				TargetObjects[i].constantForce.force = startForce[i];
			}
		}
	}

	private bool AllInside ()
	{
		return Trigger_Physicalize_MultiTrigger.AllInside(colliders, TriggerObjects);
	}

	private GameObject OwnerOf (Collider other)
	{
		return Trigger_Physicalize_MultiTrigger.OwnerOf(other, TriggerObjects);
	}
}

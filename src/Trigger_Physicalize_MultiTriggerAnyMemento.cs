/*
 * Saves and restores the TargetObjects and TriggerObjects arrays of a
 * Trigger_Physicalize_MultiTriggerAny. SaveMemento allocates fresh arrays and copies each element,
 * so later changes to the target's arrays leave the snapshot alone. LoadMemento writes the
 * elements back into the target's existing arrays in place rather than replacing them.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_Physicalize_MultiTriggerAny))]
[AddComponentMenu("Persistency/Memento/Trigger Physicalize Multi-Trigger Any")]
public class Trigger_Physicalize_MultiTriggerAnyMemento : Memento 
{
	Trigger_Physicalize_MultiTriggerAny	target;
	GameObject[]			TargetObjects;
	GameObject[]			TriggerObjects;		
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_Physicalize_MultiTriggerAny)) as Trigger_Physicalize_MultiTriggerAny;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		// Loop bounds come from the target's arrays, so the saved arrays must be at least as long.
		for(int i = 0; i < target.TargetObjects.Length; i++)
		{
			target.TargetObjects[i] = TargetObjects[i];
		}
		for(int i = 0; i < target.TriggerObjects.Length; i++)
		{
			target.TriggerObjects[i] = TriggerObjects[i];
		}		
	}
	
	public override void SaveMemento ()
	{
		TargetObjects = new GameObject[target.TargetObjects.Length];
		for(int i = 0; i < target.TargetObjects.Length; i++)
		{
			TargetObjects[i] = target.TargetObjects[i];
		}
		TriggerObjects = new GameObject[target.TriggerObjects.Length];
		for(int i = 0; i < target.TriggerObjects.Length; i++)
		{
			TriggerObjects[i] = target.TriggerObjects[i];
		}		
		base.SaveMemento ();
	}
}

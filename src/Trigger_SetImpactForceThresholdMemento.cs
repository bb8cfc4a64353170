/*
 * Saves and restores a Trigger_SetImpactForceThreshold's target Breakable, the threshold value it
 * applies and its trigger object as plain field copies. Save copies the fields before calling the
 * base, and Load assigns them after calling the base.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_SetImpactForceThreshold))]
[AddComponentMenu("Persistency/Memento/Trigger Set Impact Force Threshold Memento")]
public class Trigger_SetImpactForceThresholdMemento : Memento 
{
	Trigger_SetImpactForceThreshold	target;
	Breakable		TargetObject;
	int 			NewImpactForceThreshold;
	GameObject 		TriggerObject;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_SetImpactForceThreshold)) as Trigger_SetImpactForceThreshold;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.TargetObject = TargetObject;
		target.NewImpactForceThreshold = NewImpactForceThreshold;
		target.TriggerObject = TriggerObject;
	}
	
	public override void SaveMemento ()
	{
		TargetObject = target.TargetObject;
		NewImpactForceThreshold = target.NewImpactForceThreshold;
		TriggerObject = target.TriggerObject;
		base.SaveMemento ();
	}
}

/*
 * Saves and restores a Trigger_ChangeConstantForce's trigger and affected objects, the force to
 * switch to, the exit delay, the previous force and the timer. Restoring oldForce and timer with
 * the settings brings back the trigger's in-progress fields, not just its configuration.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Change Constant Force Memento")]
[RequireComponent (typeof (Trigger_ChangeConstantForce))]
public class Trigger_ChangeConstantForceMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_ChangeConstantForce)) as Trigger_ChangeConstantForce;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.TriggerObject = TriggerObject;
		target.AffectedObject = AffectedObject;
		target.ChangeToForce = ChangeToForce;
		target.ExitDelay = ExitDelay;
		// Only the component's fields change here; the affected object's actual force is not
		// touched.
		target.oldForce = oldForce;
		target.timer = timer;
	}
	
	public override void SaveMemento ()
	{	
		TriggerObject = target.TriggerObject;
		AffectedObject = target.AffectedObject;
		ChangeToForce = target.ChangeToForce;
		ExitDelay = target.ExitDelay;
		oldForce = target.oldForce;
		timer = target.timer;
		base.SaveMemento ();
	}
	
	Trigger_ChangeConstantForce target;

	GameObject TriggerObject;
	 
	GameObject AffectedObject;
	 
	Vector3 ChangeToForce;
	 
	float ExitDelay;
	 
	Vector3 oldForce;
	 
	float timer;
}

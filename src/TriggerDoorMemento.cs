/*
 * Records a TriggerDoor's trigger count, speed, open distance, start position, active-trigger
 * count, permanent-trigger flag, reset time and reset timer, and writes them all back after
 * base.LoadMemento. Every field is a value type, so the snapshot holds no reference into the door.
 */
using UnityEngine;

[RequireComponent (typeof (TriggerDoor))]
class TriggerDoorMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(TriggerDoor)) as TriggerDoor;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.Triggers = Triggers;
		target.Speed = Speed;
		target.OpenDistance = OpenDistance;
		target.StartPosition = StartPosition;
		// The runtime counters CurrentActiveTriggers and ResetTimer are restored along with the
		// configuration values.
		target.CurrentActiveTriggers = CurrentActiveTriggers;	
		target.PermantlyTriggered = PermantlyTriggered;
		target.ResetTime = ResetTime;
		target.ResetTimer = ResetTimer;
	}
	
	public override void SaveMemento ()
	{	
		Triggers = target.Triggers;
		Speed = target.Speed;
		OpenDistance = target.OpenDistance;
		StartPosition = target.StartPosition;
		CurrentActiveTriggers = target.CurrentActiveTriggers;
		PermantlyTriggered = target.PermantlyTriggered;
		ResetTime = target.ResetTime;
		ResetTimer = target.ResetTimer;
		base.SaveMemento ();
	}
	
	TriggerDoor target;
	 
	int Triggers;
	 
	Vector3 Speed;
	 
	float OpenDistance;
	 
	Vector3 StartPosition;
	 
	int CurrentActiveTriggers;
	 
	bool PermantlyTriggered;
	 
	float ResetTime;
	 
	float ResetTimer;
}

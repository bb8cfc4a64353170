/*
 * Saves and restores a Trigger_UnLock2D's TriggerObject reference, copied before the base save and
 * assigned after the base load.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_UnLock2D))]
[AddComponentMenu("Persistency/Memento/Trigger UnLock2D Memento")]
public class Trigger_UnLock2DMemento : Memento 
{
	Trigger_UnLock2D target;
	GameObject	TriggerObject;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_UnLock2D)) as Trigger_UnLock2D;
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
	}
	
	public override void SaveMemento ()
	{
		TriggerObject = target.TriggerObject;
		base.SaveMemento ();
	}
}

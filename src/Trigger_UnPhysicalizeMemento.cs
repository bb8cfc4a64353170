/*
 * Saves and restores a Trigger_UnPhysicalize's physics object, ship-trigger flag and trigger
 * object. It copies them out before the base save and assigns them back after the base load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger UnPhysicalize Memento")]
[RequireComponent(typeof(Trigger_UnPhysicalize))]
public class Trigger_UnPhysicalizeMemento : Memento 
{
	Trigger_UnPhysicalize target;
	GameObject		PhysicsObject;
	bool			triggerByShip;
	GameObject		triggerObject;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_UnPhysicalize)) as Trigger_UnPhysicalize;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.PhysicsObject = PhysicsObject;
		target.triggerByShip = triggerByShip;
		target.triggerObject = triggerObject;
	}
	
	public override void SaveMemento ()
	{
		PhysicsObject = target.PhysicsObject;
		triggerByShip = target.triggerByShip;
		triggerObject = target.triggerObject;
		base.SaveMemento ();
	}
}

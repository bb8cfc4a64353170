/*
 * Snapshots a Trigger_Physicalize's object, force, trigger settings and triggered flag, and writes
 * them back on load. SaveMemento copies the fields out before calling the base. LoadMemento calls
 * the base first, then Release, then assigns the stored values, and finally Connect, so the target
 * is wired up again only once every value is restored.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Physicaliz Memento")]
[RequireComponent(typeof(Trigger_Physicalize))]
public class Trigger_PhysicalizeMemento : Memento 
{
	Trigger_Physicalize target;
	GameObject		PhysicsObject;
	Vector3			setForce;
	bool			triggerByShip;
	GameObject triggerObject;
	bool		triggerOnlyOnce;
	bool		hasTriggered;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_Physicalize)) as Trigger_Physicalize;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		// Release runs while the target still holds its pre-load values.
		target.Release();
		target.PhysicsObject = PhysicsObject;
		target.setForce = setForce;
		target.triggerByShip = triggerByShip;
		target.triggerObject = triggerObject;
		target.triggerOnlyOnce = triggerOnlyOnce;
		target.hasTriggered = hasTriggered;
		target.Connect();
	}
	
	public override void SaveMemento ()
	{
		hasTriggered = target.hasTriggered;
		PhysicsObject = target.PhysicsObject;
		setForce = target.setForce;
		triggerByShip = target.triggerByShip;
		triggerObject = target.triggerObject;
		triggerOnlyOnce = target.triggerOnlyOnce;
		hasTriggered = target.hasTriggered;		
		base.SaveMemento ();
	}
}

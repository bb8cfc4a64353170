/*
 * Snapshots a Trigger_ActiveSwitch's trigger and target objects, its activation flags, its ship
 * collider list and whether it is colliding with the ship. The collider list is copied into a new
 * List on save and again on load, so neither side holds a list the other can change.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Active Switch Memento")]
[RequireComponent (typeof (Trigger_ActiveSwitch))]
public class Trigger_ActiveSwitchMemento : Memento
{
	
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_ActiveSwitch)) as Trigger_ActiveSwitch;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		
		// The GameObject references are shared, not copied.
		target.triggerObject = triggerObject;
		target.targetObject = targetObject;
		target.triggerByShip = triggerByShip;
		target.activateOnEnter = activateOnEnter;
		target.deactvateOnExit = deactvateOnExit;
		target.ReverseActivation = ReverseActivation;
		// shipColliders is null until the first SaveMemento, and ToArray on a null list throws, so
		// a save must come before any load.
		target.shipColliders = new System.Collections.Generic.List<Collider> (shipColliders.ToArray ());
		target.isCollidingWithShip = isCollidingWithShip;
	}
	
	public override void SaveMemento ()
	{
		triggerObject = target.triggerObject;
		targetObject = target.targetObject;
		triggerByShip = target.triggerByShip;
		activateOnEnter = target.activateOnEnter;
		deactvateOnExit = target.deactvateOnExit;
		ReverseActivation = target.ReverseActivation;
		shipColliders = new System.Collections.Generic.List<Collider> (target.shipColliders.ToArray ());
		isCollidingWithShip = target.isCollidingWithShip;
		base.SaveMemento ();
	}
	
	private Trigger_ActiveSwitch target;
	private GameObject triggerObject;
	private GameObject targetObject;
	bool triggerByShip;
	bool activateOnEnter;
	bool deactvateOnExit;
	bool ReverseActivation;
	private System.Collections.Generic.List<Collider> shipColliders;
	bool isCollidingWithShip;
}

/*
 * Saves and restores a Trigger_CageBallDoorClose's door and ball objects and a copy of its ship
 * collider list. The list is rebuilt on both save and load, so the saved list is never the
 * component's own.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Open Cage Door Memento")]
[RequireComponent (typeof (Trigger_CageBallDoorClose))]
public class Trigger_CageBallDoorCloseMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_CageBallDoorClose)) as Trigger_CageBallDoorClose;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.door = door;
		target.ball = ball;
		// ShipColliders starts null, so this requires an earlier save.
		target.ShipColliders = new System.Collections.Generic.List<Collider> (ShipColliders.ToArray ());
	}
	
	public override void SaveMemento ()
	{
		door = target.door;
		ball = target.ball;
		ShipColliders = new System.Collections.Generic.List<Collider> (target.ShipColliders.ToArray ());
		base.SaveMemento ();
	}
	
	Trigger_CageBallDoorClose target;
	
	GameObject door;
	 
	GameObject ball;
	
	System.Collections.Generic.List<Collider> ShipColliders;	
}

/*
 * Saves the ignored collider and the collider list of a Trigger_CollideWithShip and applies them
 * again on load.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Persistency/Memento/Trigger Collide With Ship Memento")]
[RequireComponent (typeof (Trigger_CollideWithShip))]
public class Trigger_CollideWithShipMemento : Memento
{
	Trigger_CollideWithShip target;
	
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_CollideWithShip)) as Trigger_CollideWithShip;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	#region CollideWithShipMemento
	 
	private Collider IgnoreObject;
	 
	/// <summary>
	/// Starts empty, so a load before any save gives an empty list instead of throwing.
	/// </summary>
	List<Collider> colliders = new List<Collider> ();
	#endregion
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		// Release runs before the fields change and Connect runs after. The connection is undone
		// against the old values and rebuilt against the restored ones.
		target.Release ();
		target.IgnoreObject = IgnoreObject;
		target.colliders = new List<Collider> (colliders.ToArray ());
		target.Connect ();
	}
	
	public override void SaveMemento ()
	{
		IgnoreObject = target.IgnoreObject;
		colliders = new List<Collider> (target.colliders.ToArray ());
		base.SaveMemento ();
	}
}

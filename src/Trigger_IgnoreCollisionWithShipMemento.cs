/*
 * Snapshots a Trigger_IgnoreCollisionWithShip's ignored object, update-list flag and collider
 * list, and restores them between a Release call and a Connect call on the component.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu ("Persistency/Trigger Ignore Collision With Ship Memento")]
[RequireComponent (typeof (Trigger_IgnoreCollisionWithShip))]
public class Trigger_IgnoreCollisionWithShipMemento : Memento
{
	Trigger_IgnoreCollisionWithShip target;
	
	public Trigger_IgnoreCollisionWithShipMemento ()
	{
	}
	
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_IgnoreCollisionWithShip)) as Trigger_IgnoreCollisionWithShip;
		base.Awake ();
	}

	#region Memento variables
	 
	private GameObject IgnoreObject;
	 
	private bool UpdateIgnoreList;
	 
	/// <summary>
	/// Null until the first save, so the ToArray call in LoadMemento needs a save to have run
	/// first.
	/// </summary>
	private List<Collider> colliders;
	#endregion
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		// Release sees the current values before they are replaced, and Connect then sees the
		// restored object, flag and colliders.
		target.Release ();
		target.IgnoreObject = IgnoreObject;
		target.UpdateIgnoreList = UpdateIgnoreList;
		target.colliders = new List<Collider> (colliders.ToArray ());
		target.Connect ();
	}
	
	public override void SaveMemento ()
	{
		IgnoreObject = target.IgnoreObject;
		UpdateIgnoreList = target.UpdateIgnoreList;
		colliders = new List<Collider> (target.colliders.ToArray ());
		base.SaveMemento ();
	}
}

/*
 * Saves and restores a Trigger_ToggleWindForce's WindArea target, its new and old wind force, and
 * its colliders list. The list is copied into a new List both on save and on load, so the snapshot
 * and the target never hold the same list instance.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Persistency/Memento/Trigger Toggle Wind Force Memento")]
[RequireComponent(typeof(Trigger_ToggleWindForce))]
public class Trigger_ToggleWindForceMemento : Memento 
{
	Trigger_ToggleWindForce target;
	WindArea	TargetObject;
	Vector3		NewWindForce;
	Vector3		oldWindForce;
	
	List<Collider>	colliders;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_ToggleWindForce)) as Trigger_ToggleWindForce;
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
		target.NewWindForce = NewWindForce;
		target.oldWindForce = oldWindForce;
		target.colliders = new List<Collider>(colliders.ToArray());
	}
	
	public override void SaveMemento ()
	{
		TargetObject = target.TargetObject;
		NewWindForce = target.NewWindForce;
		oldWindForce = target.oldWindForce;
		colliders = new List<Collider>(target.colliders.ToArray());
		base.SaveMemento ();
	}
}

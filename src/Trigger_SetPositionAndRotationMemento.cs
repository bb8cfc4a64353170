/*
 * Saves and restores a Trigger_SetPositionAndRotation's trigger object, position, rotation,
 * velocity and deactivate settings, plus the active state of its ActivateObject. On load the
 * target's colliders list is emptied rather than restored. The ActivateObject's active flag is set
 * back only when that object exists.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Trigger_SetPositionAndRotation))]
[AddComponentMenu("Persistency/Memento/Trigger Set Position And Rotation Memento")]
public class Trigger_SetPositionAndRotationMemento : Memento 
{
	Trigger_SetPositionAndRotation		target;
	internal GameObject 	TriggerObject;
	internal Vector3		Position;
	internal Vector3		Rotation;
	internal bool			keepVelocity;
	internal GameObject 	ActivateObject;
	internal bool			DeactivateMe;
	
	internal List<Collider>	colliders = new List<Collider>();
	
	/// <summary>
	/// Active flag of ActivateObject at the last save; stays false if ActivateObject was null at
	/// that point.
	/// </summary>
	bool			activateObjectActive;

	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_SetPositionAndRotation)) as Trigger_SetPositionAndRotation;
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
		target.Position = Position;
		target.Rotation = Rotation;
		target.keepVelocity = keepVelocity;
		target.ActivateObject = ActivateObject;
		target.DeactivateMe = DeactivateMe;
		// Clearing this list drops whatever colliders the target was tracking at load time,
		// because they are not part of the snapshot.
		target.colliders.Clear ();
		if (target.ActivateObject != null)
		{
			target.ActivateObject.active = activateObjectActive;
		}
	}
	
	public override void SaveMemento ()
	{
		TriggerObject = target.TriggerObject;
		Position = target.Position;
		Rotation = target.Rotation;
		keepVelocity = target.keepVelocity;
		ActivateObject = target.ActivateObject;
		DeactivateMe = target.DeactivateMe;

		if (target.ActivateObject != null)
		{
			activateObjectActive = target.ActivateObject.active;
		}
		base.SaveMemento ();
	}
}

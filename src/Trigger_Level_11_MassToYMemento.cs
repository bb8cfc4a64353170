/*
 * Saves and restores the runtime state of a Trigger_Level_11_MassToY: its target rigidbody and
 * tuning values, the objects and colliders inside the trigger, four positions, current and
 * previous mass, the interpolation factor and the cool-down timer. Both lists are copied into new
 * lists on save and on load, so the component and the snapshot never share one.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Persistency/Memento/Trigger Level 11 Mass To Y Memento")]
[RequireComponent (typeof (Trigger_Level_11_MassToY))]
public class Trigger_Level_11_MassToYMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_Level_11_MassToY)) as Trigger_Level_11_MassToY;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.TargetObject = targetObject;
		target.InterpolationSpeed = interpolationSpeed;
		target.CoolDownTime = coolDownTime;		
		// objectsInTrigger and collidersInTrigger start null, so this requires an earlier save.
		target.objectsInTrigger = new List<GameObject> (objectsInTrigger.ToArray ());
		target.collidersInTrigger = new List<Collider> (collidersInTrigger.ToArray ());
		
		target.startPosition = startPosition;
		// The positions and masses are value types, so the saved values stay fixed whatever the
		// component does afterwards.
		target.currentPosition = currentPosition;
		target.targetPosition = targetPosition;
		target.bodyPosition = bodyPosition;
		
		target.mass = mass;
		target.oldMass = oldMass;
		target.interpolater = interpolater;
		
		target.coolDownTimer = coolDownTimer;		
	}
	
	public override void SaveMemento ()
	{
		targetObject = target.TargetObject;
		interpolationSpeed = target.InterpolationSpeed;
		coolDownTime = target.CoolDownTime;		
		objectsInTrigger = new List<GameObject> (target.objectsInTrigger.ToArray ());
		collidersInTrigger = new List<Collider> (target.collidersInTrigger.ToArray ());
		
		startPosition = target.startPosition;
		currentPosition = target.currentPosition;
		targetPosition = target.targetPosition;
		bodyPosition = target.bodyPosition;
		mass = target.mass;
		oldMass = target.oldMass;
		interpolater = target.interpolater;
		
		coolDownTimer = target.coolDownTimer;		
		
		base.SaveMemento ();
	}
	
	Trigger_Level_11_MassToY target;
	 
	Rigidbody targetObject;
	 
	float interpolationSpeed;
	 
	float coolDownTime;
	 
	List<GameObject> objectsInTrigger;
	 
	List<Collider> collidersInTrigger;
	 
	Vector3 startPosition;
	 
	Vector3 currentPosition;
	 
	Vector3 targetPosition;
	 
	Vector3 bodyPosition;
	 
	float mass;
	 
	float oldMass;
	 
	/// <summary>
	/// Starts at 1, but any save overwrites it with the component's value.
	/// </summary>
	float interpolater = 1;
	 
	float coolDownTimer;
}

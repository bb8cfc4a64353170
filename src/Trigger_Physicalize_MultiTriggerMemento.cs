/*
 * Snapshots a Trigger_Physicalize_MultiTrigger: its object references, force and mass settings,
 * its colliders list, and the isKinematic flag of every physics object's rigidbody. Save copies
 * the arrays and the list into new containers. Load restores the fields, then the rigidbody
 * kinematic flags, then the array elements, and last a fresh copy of the colliders list.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Persistency/Memento/Trigger Physicalize Multi-Trigger")]
[RequireComponent(typeof(Trigger_Physicalize_MultiTrigger))]
public class Trigger_Physicalize_MultiTriggerMemento : Memento 
{
	Trigger_Physicalize_MultiTrigger	target;
	GameObject		PhysicsObject;
	GameObject[]	PhysicsObjects;
	GameObject[]	triggerObjects;
	Vector3			setForce;
	float			setMass;
	
	List<Collider>	colliders;	
	
	float			oldMass;
	
	bool			physicsObjectKinematic;
	bool[]			physicsObjectsKinematic;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_Physicalize_MultiTrigger)) as Trigger_Physicalize_MultiTrigger;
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
		target.PhysicsObjects = PhysicsObjects;
		target.triggerObjects = triggerObjects;
		target.setForce = setForce;
		target.setMass = setMass;
		target.colliders.Clear();
		target.oldMass = oldMass;
		
		// PhysicsObject and each entry of PhysicsObjects must have a rigidbody. Flags pair by
		// index with the objects as they were recorded in SaveMemento.
		target.PhysicsObject.rigidbody.isKinematic = physicsObjectKinematic;
		for(int i = 0; i < target.PhysicsObjects.Length; i++)
		{
			target.PhysicsObjects[i].rigidbody.isKinematic = physicsObjectsKinematic[i];
		}		
		for(int i = 0; i < target.PhysicsObjects.Length; i++)
		{
			target.PhysicsObjects[i] = PhysicsObjects[i];
		}
		for(int i = 0; i < target.triggerObjects.Length; i++)
		{
			target.triggerObjects[i] = triggerObjects[i];
		}
		
		// A new list built from the saved one, so a later load can restore the same set again even
		// if the target changes its list.
		target.colliders = new List<Collider>(colliders.ToArray());		
	}
	
	public override void SaveMemento ()
	{
		PhysicsObject = target.PhysicsObject;
		PhysicsObjects = target.PhysicsObjects;
		triggerObjects = target.triggerObjects;
		setForce = target.setForce;
		setMass = target.setMass;
		oldMass = target.oldMass;
		
		physicsObjectKinematic = target.PhysicsObject.rigidbody.isKinematic;
		// One flag per physics object, in the same order as PhysicsObjects, so each rigidbody can
		// be set back to its kinematic state at load.
		physicsObjectsKinematic = new bool[target.PhysicsObjects.Length];
		for(int i = 0; i < target.PhysicsObjects.Length; i++)
		{
			physicsObjectsKinematic[i] = target.PhysicsObjects[i].rigidbody.isKinematic;
		}
		// Replaces the reference taken above with an element-wise copy, so the snapshot does not
		// share the target's array at save time.
		PhysicsObjects = new GameObject[target.PhysicsObjects.Length];		
		for(int i = 0; i < target.PhysicsObjects.Length; i++)
		{
			PhysicsObjects[i] = target.PhysicsObjects[i];
		}
		triggerObjects = new GameObject[target.triggerObjects.Length];
		for(int i = 0; i < target.triggerObjects.Length; i++)
		{
			triggerObjects[i] = target.triggerObjects[i];
		}
		
		// Only the container is new here; the Collider references themselves are shared with the
		// target.
		colliders = new List<Collider>(target.colliders.ToArray());
					
		base.SaveMemento ();
	}
}

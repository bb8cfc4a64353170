/*
 * Snapshots a Trigger_ChangeConstantForceMultiTrigger's new force, its collider and start-force
 * lists, and its trigger and target object arrays. The lists are copied into new lists in both
 * directions. The arrays are copied element by element into fresh arrays on save, but written into
 * the component's existing arrays on load.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Persistency/Memento/Trigger Change Constant Force Multi-Trigger Memento")]
[RequireComponent (typeof (Trigger_ChangeConstantForceMultiTrigger))]
public class Trigger_ChangeConstantForceMultiTriggerMemento : Memento
{
	
	public Trigger_ChangeConstantForceMultiTriggerMemento ()
	{
	}
	
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_ChangeConstantForceMultiTrigger)) as Trigger_ChangeConstantForceMultiTrigger;
		base.Awake ();
	}

	#region Memento variables
	 
	private Trigger_ChangeConstantForceMultiTrigger target;
	 
	private GameObject[] TriggerObjects;
	 
	private GameObject[] TargetObjects;
	 
	private Vector3 NewForce;
	 
	private List<Collider> colliders;
	 
	private List<Vector3> startForce;
	#endregion

	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		
		target.NewForce = NewForce;
		target.colliders = new List<Collider> (colliders.ToArray ());
		target.startForce = new List<Vector3> (startForce.ToArray ());
		
		// Load loops over the component's current array lengths, so the saved arrays must be at
		// least as long. For example, a target array that grew from 2 to 3 entries since the save
		// would read index 2 out of range and throw.
		for (int i=0; i<target.TriggerObjects.Length; i++)
			target.TriggerObjects[i] = TriggerObjects[i];
			
		for (int i=0; i<target.TargetObjects.Length; i++)
			target.TargetObjects[i] = TargetObjects[i];
	}
	
	public override void SaveMemento ()
	{
		NewForce = target.NewForce;
		colliders = new List<Collider> (target.colliders.ToArray ());
		startForce = new List<Vector3> (target.startForce.ToArray ());
		
		TriggerObjects = new GameObject[target.TriggerObjects.Length];
		for (int i=0; i<target.TriggerObjects.Length; i++)
			TriggerObjects[i] = target.TriggerObjects[i];
			
		TargetObjects = new GameObject[target.TargetObjects.Length];
		for (int i=0; i<target.TargetObjects.Length; i++)
			TargetObjects[i] = target.TargetObjects[i];
		
		
		base.SaveMemento ();
	}
}

/*
 * Records a Trigger_ChangeConstantForceShipMass's target object, new force, exit delay, trigger
 * mass, ship collider list, previous force and timer, and writes them back on load. The collider
 * list is rebuilt as a new List in both directions.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Change Constant Force Ship Mass Memento")]
[RequireComponent (typeof (Trigger_ChangeConstantForceShipMass))]
public class Trigger_ChangeConstantForceShipMassMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_ChangeConstantForceShipMass)) as Trigger_ChangeConstantForceShipMass;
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
		target.NewForce = NewForce;
		target.ExitDelay = ExitDelay;
		target.TriggerMass = TriggerMass;
		target.shipColliders = new System.Collections.Generic.List<Collider> (shipColliders.ToArray ());
		target.oldForce = oldForce;
		target.timer = timer;
	}
	
	public override void SaveMemento ()
	{	
		TargetObject = target.TargetObject;
		NewForce = target.NewForce;
		ExitDelay = target.ExitDelay;
		TriggerMass = target.TriggerMass;
		shipColliders = new System.Collections.Generic.List<Collider> (target.shipColliders.ToArray ());	
		oldForce = target.oldForce;
		timer = target.timer;
		
		base.SaveMemento ();
	}
	
	Trigger_ChangeConstantForceShipMass target;
	
	
	GameObject TargetObject;
	 
	Vector3 NewForce;
	 
	/// <summary>
	/// These initialisers matter only before the first save, which overwrites them. A load before
	/// any save would stop at the null shipColliders before timer is restored.
	/// </summary>
	float TriggerMass = 1;
	 
	float ExitDelay;
	 
	System.Collections.Generic.List<Collider> shipColliders;
	 
	Vector3 oldForce;
	 
	float timer = -1;
}

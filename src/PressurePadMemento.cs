/*
 * Saves and restores a PressurePad's door link, ignored collider, trigger distance, pressed state
 * and start height, copying each saved field back after the base load.
 */
using UnityEngine;

[RequireComponent (typeof (PressurePad))]
class PressurePadMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(PressurePad)) as PressurePad;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
	
		target.Door = Door;
		target.IgnoreCollision = IgnoreCollision;
		
		// Setting the field alone does not change physics, so the ignore rule between the pad's
		// collider and the saved collider is applied again here.
		Physics.IgnoreCollision (target.collider, IgnoreCollision);
		
		target.TriggerDistance = TriggerDistance;
		target.IsDown = IsDown;
		target.StartY = StartY;
	}
	
	public override void SaveMemento ()
	{	
		Door = target.Door;
		IgnoreCollision = target.IgnoreCollision;
		TriggerDistance = target.TriggerDistance;
		IsDown = target.IsDown;
		StartY = target.StartY;
		base.SaveMemento ();
	}
	
	PressurePad target;
	 
	TriggerDoor Door;
	 
	Collider IgnoreCollision;
	 
	float TriggerDistance;
	 
	bool IsDown;
	 
	float StartY;
}

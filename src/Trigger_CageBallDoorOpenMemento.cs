/*
 * Copies the door, the ball and the ball rotation vector of a Trigger_CageBallDoorOpen into
 * private fields on save, and back after base.LoadMemento on load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Open Cage Door Memento")]
[RequireComponent (typeof (Trigger_CageBallDoorOpen))]
public class Trigger_CageBallDoorOpenMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(Trigger_CageBallDoorOpen)) as Trigger_CageBallDoorOpen;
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
		target.ballRotation = ballRotation;
	}
	
	public override void SaveMemento ()
	{
		door = target.door;
		ball = target.ball;
		// ballRotation is a Vector3, so the saved value does not follow later changes on the
		// component.
		ballRotation = target.ballRotation;
		
		base.SaveMemento ();
	}
	
	Trigger_CageBallDoorOpen target;
	
	GameObject door;
	 
	GameObject ball;
	
	Vector3 ballRotation;
}

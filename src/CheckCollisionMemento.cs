/*
 * Saves and restores the collision flag and the cooldown timer state of the sibling CheckCollision
 * on top of the base object state.
 */
using UnityEngine;

[RequireComponent(typeof(CheckCollision)), AddComponentMenu("Persistency/Memento/Check Collision Memento")]
public class CheckCollisionMemento : Memento
{
	private CheckCollision target;

	//MEMENTO
	private bool hasCollision;
	private float coolDownTimer;
	private float coolDownTime;
	private bool timerTicking;
	//END MEMENTO

	public override void Awake ()
	{
		target = GetComponent(typeof(CheckCollision)) as CheckCollision;
		
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start();
	}

	/// <summary>
	/// These fields are written before base.LoadMemento, so they are set even when the base call
	/// then destroys the object for not being restorable.
	/// </summary>
	public override void LoadMemento ()
	{
		//MEMENTO
		target.hasCollision = hasCollision;
		target.coolDownTimer = coolDownTimer;
		target.coolDownTime = coolDownTime;
		target.timerTicking = timerTicking;
		//END MEMENTO

		base.LoadMemento ();
	}

	public override void SaveMemento ()
	{
		//MEMENTO
		hasCollision = target.hasCollision;
		coolDownTimer = target.coolDownTimer;
		coolDownTime = target.coolDownTime;
		timerTicking = target.timerTicking;
		//END MEMENTO

		base.SaveMemento ();
	}
}

/*
 * Saves and restores a Trigger_SpawnCatapultAmmo's spawn and trigger objects, trigger rotation,
 * Precition, inMe flag, timer and delay. It also keeps the stored direction vectors and dot-angle
 * value. Save copies the fields out before the base save, and Load assigns them back after the
 * base load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Spawn Catapult Ammo Memento")]
[RequireComponent(typeof(Trigger_SpawnCatapultAmmo))]
public class Trigger_SpawnCatapultAmmoMemento : Memento 
{
	Trigger_SpawnCatapultAmmo	target;
	GameObject	spawnObject;
	GameObject	triggerObject;
	Vector3		triggerRotation;
	float		Precition;
	bool		inMe;
	float		timer;
	float		delay;
	Vector3 initialDirection;
	Vector3 maxDirection;
	float	initialDotAngle;	
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_SpawnCatapultAmmo)) as Trigger_SpawnCatapultAmmo;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.spawnObject = spawnObject;
		target.triggerObject = triggerObject;
		target.triggerRotation = triggerRotation;
		target.Precition = Precition;
		target.inMe = inMe;
		target.timer = timer;
		target.delay = delay;
		// The direction vectors and initialDotAngle are written back exactly as saved, not
		// computed again by this memento.
		target.initialDirection = initialDirection;
		target.maxDirection = maxDirection;
		target.initialDotAngle = initialDotAngle;
	}
	
	public override void SaveMemento ()
	{
		spawnObject = target.spawnObject;
		triggerObject = target.triggerObject;
		triggerRotation = target.triggerRotation;
		Precition = target.Precition;
		inMe = target.inMe;
		timer = target.timer;
		delay = target.delay;
		initialDirection = target.initialDirection;
		maxDirection = target.maxDirection;
		initialDotAngle = target.initialDotAngle;		
		base.SaveMemento ();
	}
}

/*
 * Saves and restores a Trigger_SpawnCannonAmmo's spawn object, inMe flag, timer and delay. A load
 * therefore puts the timer back at its saved value rather than at a fresh start.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_SpawnCannonAmmo))]
[AddComponentMenu("Persistency/Memento/Trigger Spawn Cannon Ammo Memento")]
public class Trigger_SpawnCannonAmmoMemento : Memento 
{
	Trigger_SpawnCannonAmmo	target;
	GameObject	spawnObject;
	bool		inMe;
	float		timer;
	float		delay;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_SpawnCannonAmmo)) as Trigger_SpawnCannonAmmo;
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
		target.inMe = inMe;
		target.timer = timer;
		target.delay = delay;
	}
	
	public override void SaveMemento ()
	{
		spawnObject = target.spawnObject;
		inMe = target.inMe;
		timer = target.timer;
		delay = target.delay;		
		base.SaveMemento ();
	}
}

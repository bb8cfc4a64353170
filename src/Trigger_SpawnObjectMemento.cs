/*
 * Saves and restores a Trigger_SpawnObject's trigger object, spawn object and offset as plain
 * field copies around the base Memento calls.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_SpawnObject))]
[AddComponentMenu("Persistency/Memento/Trigger Spawn Object Memento")]
public class Trigger_SpawnObjectMemento : Memento 
{
	Trigger_SpawnObject target;
	GameObject 		Trigger;
	GameObject 		Spawn;
	Vector3			Offset;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_SpawnObject)) as Trigger_SpawnObject;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.Trigger = Trigger;
		target.Spawn = Spawn;
		target.Offset = Offset;
	}
	
	public override void SaveMemento ()
	{
		Trigger = target.Trigger;
		Spawn = target.Spawn;
		Offset = target.Offset;		
		base.SaveMemento ();
	}
}

/*
 * Stores and restores a Spawner's prefab, spawn rate, rate offset and timer value. The base save
 * runs last and the base load runs first.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Open Cage Door Memento")]
[RequireComponent (typeof (Spawner))]
public class SpawnerMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(Spawner)) as Spawner;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.spawnPrefab = spawnPrefab;
		target.spawnRate = spawnRate;
		target.spawnRateOffset = spawnRateOffset;
		target.timer = timer;
	}
	
	public override void SaveMemento ()
	{	
		spawnPrefab = target.spawnPrefab;
		spawnRate = target.spawnRate;
		spawnRateOffset = target.spawnRateOffset;
		timer = target.timer;
		base.SaveMemento ();
	}
	
	Spawner target;
	
	/// <summary>
	/// These fields are internal rather than private, so other code in the assembly can read the
	/// saved values.
	/// </summary>
	internal GameObject spawnPrefab;
	 
	internal float spawnRate;
	 
	internal float spawnRateOffset;
	internal float timer;
}

/*
 * Snapshots four fields of the sibling Breakable on top of the base object state and writes them
 * back on load. The Breakable reference is fetched before base.Awake because the base Awake takes
 * the first snapshot through this class's SaveMemento, which reads it.
 */
using UnityEngine;

[RequireComponent(typeof(Breakable)), AddComponentMenu("Persistency/Memento/Breakable Memento")]
public class BreakableMemento : Memento 
{
	private Breakable target;
	
	//MEMENTO
	private bool mementoNotYetCollided;
	private float mementoImpactForceThreshold;
	private Breakable.BreakableMethod mementoMethod;
	private Vector3 mementoSize;
	//END MEMENTO
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Breakable)) as Breakable;
		base.Awake ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento();
		
		//MEMENTO
		target.notYetCollided = mementoNotYetCollided;
		target.impactForceThreshold = mementoImpactForceThreshold;
		target.breakableMethod = mementoMethod;
		target.desiredSize = mementoSize;
		//END MEMENTO
	}
	
	/// <summary>
	/// Fields are copied before the base call, which then marks the memento as restorable.
	/// </summary>
	public override void SaveMemento ()
	{
		//MEMENTO
		mementoNotYetCollided = target.notYetCollided;
		mementoImpactForceThreshold = target.impactForceThreshold;
		mementoMethod = target.breakableMethod;
		mementoSize = target.desiredSize;
		//END MEMENTO
		
		base.SaveMemento();
	}
}

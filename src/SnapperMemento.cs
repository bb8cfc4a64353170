/*
 * Saves a Snapper's start rotation, rotation axis, rotation speed and the SnapArea it is attached
 * to, and rebuilds that attachment on load.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Persistency/Memento/Snapper Memento")]
[RequireComponent (typeof (Snapper))]
public class SnapperMemento : Memento
{
	Snapper target;
	
	public override void Awake ()
	{
		target = GetComponent (typeof(Snapper)) as Snapper;
		base.Awake ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		// Loading first clears transient state: it stops any pull, empties contained and destroys
		// the hinge. SnapTo therefore starts from a detached snapper.
		target.pulling = false;
		target.startRotation = mementoStartRotation;
		target.contained.Clear ();
		target.RotationAxis = mementoRotationAxis;
		target.RotationSpeed = mementoRotationSpeed;
		target.DestroyHinge ();
		// No saved area means the snapper was free, so snappedTo is only cleared and SnapTo is not
		// called.
		if (mementoSnapArea == null)
			target.snappedTo = null;
		else {
			target.SnapTo (mementoSnapArea);
		}
		
	}
	
	public override void SaveMemento ()
	{
		mementoStartRotation = target.startRotation;
	
		mementoRotationAxis = target.RotationAxis;
		mementoRotationSpeed = target.RotationSpeed;
		mementoSnapArea = target.snappedTo;
		
		mementoContained.Clear ();
		mementoContained.AddRange (target.contained);
		base.SaveMemento ();
		
	}
	
	#region SnapperMemento
	 
	private Quaternion mementoStartRotation;
	 
	private List<Collider> mementoContained = new List<Collider> ();
	 
	private SnapArea mementoSnapArea;
	 
	private Vector3 mementoRotationAxis;
	 
	private float mementoRotationSpeed;
	#endregion
}

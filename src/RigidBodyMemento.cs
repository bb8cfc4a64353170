/*
 * Snapshots twenty Rigidbody properties, from velocities and mass to position, rotation and solver
 * settings, and restores them later. Saving runs base.SaveMemento first and skips the copy when no
 * rigidbody is attached. Loading also skips the restore when the object is gone. Both directions
 * log an error and pause the editor when the mass is zero or negative.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/RigidBody Memento")]
[RequireComponent (typeof (Rigidbody))]
public class RigidBodyMemento : Memento
{
	public RigidBodyMemento ()
	{
	}
	
	public override void Awake ()
	{
		base.Awake ();
	}
	
	public override void SaveMemento ()
	{
		base.SaveMemento ();
	
		// Without a Rigidbody the base save has already run, but the memento fields keep the
		// values they held before.
		if (rigidbody == null)
			return;
		
		mementoVelocity = rigidbody.velocity;
		mementoAngularVelocity = rigidbody.angularVelocity;
		mementoDrag = rigidbody.drag;
		mementoAngularDrag = rigidbody.angularDrag;
		mementoMass = rigidbody.mass;
		mementoUseGravity = rigidbody.useGravity;
		mementoIsKinematic = rigidbody.isKinematic;
		mementoFreezeRotation = rigidbody.freezeRotation;
		mementoCenterOfMass = rigidbody.centerOfMass;
		mementoInertiaTensorRotation = rigidbody.inertiaTensorRotation;
		mementoInertiaTensor = rigidbody.inertiaTensor;
		mementoDetectCollisions = rigidbody.detectCollisions;
		mementoUseConeFriction = rigidbody.useConeFriction;
		mementoPosition = rigidbody.position;
		mementoRotation = rigidbody.rotation;
		mementoInterpolation = rigidbody.interpolation;
		mementoSolverIterationCount = rigidbody.solverIterationCount;
		mementoSleepVelocity = rigidbody.sleepVelocity;
		mementoSleepAngularVelocity = rigidbody.sleepAngularVelocity;
		mementoMaxAngularVelocity = rigidbody.maxAngularVelocity;
		
		// A zero or negative mass is flagged right after it is stored. Debug.Break pauses play
		// mode in the editor so the object can be inspected, but the bad value stays saved.
		if (mementoMass <= 0)
		{
			Debug.LogError ("This object has <= 0 mass: " + gameObject.name);
			Debug.Break ();
		}
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		
		if (gameObject == null || rigidbody == null)
			return;
					
		// The same check runs on load, since the stored mass may never have been valid. The
		// restore continues after the pause.
		if (mementoMass <= 0)
		{
			Debug.LogError ("This object has <= 0 mass: " + gameObject.name);
			Debug.Break ();
		}
		
		// isKinematic is restored first because it decides whether velocities are written. For
		// example, a body saved as kinematic keeps whatever velocity it currently has.
		rigidbody.isKinematic = mementoIsKinematic;
		
	
		if (!rigidbody.isKinematic)
		{
			rigidbody.velocity = mementoVelocity;
			rigidbody.angularVelocity = mementoAngularVelocity;
		}
		rigidbody.drag = mementoDrag;
		rigidbody.angularDrag = mementoAngularDrag;
		rigidbody.mass = mementoMass;
		rigidbody.useGravity = mementoUseGravity;
		rigidbody.freezeRotation = mementoFreezeRotation;
		rigidbody.centerOfMass = mementoCenterOfMass;
		rigidbody.inertiaTensorRotation = mementoInertiaTensorRotation;
		rigidbody.inertiaTensor = mementoInertiaTensor;
		rigidbody.detectCollisions = mementoDetectCollisions;
		rigidbody.useConeFriction = mementoUseConeFriction;
		rigidbody.position = mementoPosition;
		rigidbody.rotation = mementoRotation;
		rigidbody.interpolation = mementoInterpolation;
		rigidbody.solverIterationCount = mementoSolverIterationCount;
		rigidbody.sleepVelocity = mementoSleepVelocity;
		rigidbody.sleepAngularVelocity = mementoSleepAngularVelocity;
		rigidbody.maxAngularVelocity = mementoMaxAngularVelocity;
	}
	
	#region Memento variables
	 
	private Vector3 mementoVelocity;
	 
	private Vector3 mementoAngularVelocity;
	 
	private float mementoDrag;
	 
	private float mementoAngularDrag;
	 
	/// <summary>
	/// Checked against zero on both save and load.
	/// </summary>
	private float mementoMass;
	 
	private bool mementoUseGravity;
	 
	private bool mementoIsKinematic;
	 
	private bool mementoFreezeRotation;
	 
	private Vector3 mementoCenterOfMass;
	 
	private Quaternion mementoInertiaTensorRotation;
	 
	private Vector3 mementoInertiaTensor;
	 
	private bool mementoDetectCollisions;
	 
	private bool mementoUseConeFriction;
	 
	private Vector3 mementoPosition;
	 
	private Quaternion mementoRotation;
	 
	private RigidbodyInterpolation mementoInterpolation;
	 
	private int mementoSolverIterationCount;
	 
	private float mementoSleepVelocity;
	 
	private float mementoSleepAngularVelocity;
	 
	private float mementoMaxAngularVelocity;
	#endregion
}

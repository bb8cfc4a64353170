/*
 * Saves and restores fourteen fields of the sibling Level6_SnapPiece: trigger and activation
 * settings, the collider list and the transition state. The reference is assigned before
 * base.Awake because that call already runs SaveMemento, which reads it. Loading writes these
 * fields after the base has restored the active flag and the local transform.
 */
using UnityEngine;

[RequireComponent(typeof(Level6_SnapPiece)), AddComponentMenu("Persistency/Memento/Level 6 Snap Piece Memento")]
public class Level6_SnapPieceMemento : Memento 
{
	private Level6_SnapPiece target;
		
	GameObject TriggerObject;
    Vector3 Position;
    Vector3 Rotation;
    bool keepVelocity;
    GameObject ActivateObject;
	bool DeactivateMe;
    System.Collections.Generic.List<Collider> colliders;
    
	/// <summary>
	/// Start and target pose, speed, timer and the DoTransformation flag are copied as one group,
	/// so after a load all of them come from the same snapshot.
	/// </summary>
	Quaternion StartRotation;
    Quaternion TargetRotation;
    Vector3 StartPosition;
    Vector3 TargetPosition;
    float TransitionSpeed;
    float TransitionTimer;
    bool DoTransformation;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Level6_SnapPiece)) as Level6_SnapPiece;
		
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento();

		target.TriggerObject = TriggerObject;
	    target.Position = Position;
	    target.Rotation = Rotation;
	    target.keepVelocity = keepVelocity;
	    target.ActivateObject = ActivateObject;
		target.DeactivateMe = DeactivateMe;
	    target.colliders = new System.Collections.Generic.List<Collider>(colliders.ToArray());
	    
		target.StartRotation = StartRotation;
	    target.TargetRotation = TargetRotation;
	    target.StartPosition = StartPosition;
	    target.TargetPosition = TargetPosition;
	    target.TransitionSpeed = TransitionSpeed;
	    target.TransitionTimer = TransitionTimer;
	    target.DoTransformation = DoTransformation;
	}
	
	public override void SaveMemento ()
	{
		TriggerObject = target.TriggerObject;
	    Position = target.Position;
	    Rotation = target.Rotation;
	    keepVelocity = target.keepVelocity;
	    ActivateObject = target.ActivateObject;
		DeactivateMe = target.DeactivateMe;
	    // Copying into a fresh list keeps the snapshot apart from the target's list; a null
	    // target.colliders makes ToArray throw.
	    colliders = new System.Collections.Generic.List<Collider>(target.colliders.ToArray());
	    
		StartRotation = target.StartRotation;
	    TargetRotation = target.TargetRotation;
	    StartPosition = target.StartPosition;
	    TargetPosition = target.TargetPosition;
	    TransitionSpeed = target.TransitionSpeed;
	    TransitionTimer = target.TransitionTimer;
	    DoTransformation = target.DoTransformation;
		
		base.SaveMemento();
	}
}

/*
 * Snapshots fifteen fields of the sibling Level6_SnapPiece2 on top of the base object state and
 * writes them back after the base load. GameObject fields such as TriggerObject, ActivateObject
 * and Piece1 are references, so only which object is referenced is saved, not that object's state.
 * The target is fetched before base.Awake, whose first snapshot reads it.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Level 6 Snap Piece 2 Memento"), RequireComponent(typeof(Level6_SnapPiece2))]
public class Level6_SnapPiece2Memento : Memento
{
	private Level6_SnapPiece2 target;
	
	GameObject TriggerObject;
	Vector3 Position;
	Vector3 Rotation;
	bool keepVelocity;
	GameObject ActivateObject;
	bool DeactivateMe;
	System.Collections.Generic.List<Collider> colliders;
	Quaternion StartRotation;
	Quaternion TargetRotation;
	Vector3 StartPosition;
	Vector3 TargetPosition;
	float TransitionSpeed;
	float TransitionTimer;
	bool DoTransformation;
	GameObject Piece1;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Level6_SnapPiece2)) as Level6_SnapPiece2;
		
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
		// Each load builds a new list, so later changes the target makes to its list leave the
		// stored snapshot intact, and repeated loads start from the same entries. The Collider
		// objects themselves are shared, not copied.
		target.colliders = new System.Collections.Generic.List<Collider>(colliders.ToArray());
		target.StartRotation = StartRotation;
		target.TargetRotation = TargetRotation;
		target.StartPosition = StartPosition;
		target.TargetPosition = TargetPosition;
		target.TransitionSpeed = TransitionSpeed;
		target.TransitionTimer = TransitionTimer;
		target.DoTransformation = DoTransformation;
		target.Piece1 = Piece1;
	}
	
	public override void SaveMemento ()
	{
		TriggerObject = target.TriggerObject;
		Position = target.Position;
		Rotation = target.Rotation;
		keepVelocity = target.keepVelocity;
		ActivateObject = target.ActivateObject;
		DeactivateMe = target.DeactivateMe;
		// target.colliders must not be null here or ToArray throws, and that includes the first
		// save made during Awake.
		colliders = new System.Collections.Generic.List<Collider>(target.colliders.ToArray());
		StartRotation = target.StartRotation;
		TargetRotation = target.TargetRotation;
		StartPosition = target.StartPosition;
		TargetPosition = target.TargetPosition;
		TransitionSpeed = target.TransitionSpeed;
		TransitionTimer = target.TransitionTimer;
		DoTransformation = target.DoTransformation;
		Piece1 = target.Piece1;
		
		base.SaveMemento();
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Same snapping as Level6_SnapPiece, but Piece1 is also held kinematic for the whole move. Piece1
/// must be assigned and have a rigidbody.
/// </summary>
public class Level6_SnapPiece2 : MonoBehaviour {
	
	public GameObject						TriggerObject = null;				/// The Ojbect to be snapped.
	public Vector3							Position = Vector3.zero;			/// Snap-Position.
	public Vector3							Rotation = Vector3.zero;			/// Snap-Rotation-Euler.
	public bool 							keepVelocity = false;				/// Should we keep the velocity or delete it?
	public GameObject						ActivateObject = null;				/// Activated object when we snap our target-object (optional).
	public bool								DeactivateMe = false;				/// Should we deactivate when we snap.
	
	internal List<Collider>					colliders = new List<Collider>();	/// List of colliders to ensure that our target-Object has entered once. Needed when we want to deactivate when our object isnt touching us anymore.
	internal float							TransitionSpeed = 5.0f;
	internal Quaternion						StartRotation;						/// Start-Rotation of our target-object.
	internal Quaternion						TargetRotation;						/// Target-Rotation of our target-object.
	internal Vector3						StartPosition;						/// Start-Position of our target-object.
	internal Vector3						TargetPosition;						/// Target_Position of our target-object.
	internal float							TransitionTimer = 0.0f;				/// The Trasitiontimer is counting.
	internal bool							DoTransformation = false;			/// DO the transformation ebecause we are ready.
	/// <summary>
	/// Kept still while TriggerObject slides into place.
	/// </summary>
	public GameObject						Piece1 = null;						/// The opposite Object thats needed for snap.
	
	

	private void Update () {
		if (DoTransformation == true)
		{
			// At the default speed of 5, the timer passes 1 after 0.2 s. Slerp and Lerp clamp t,
			// so the move ends on the target.
			TransitionTimer += Time.deltaTime * TransitionSpeed;
			TriggerObject.rigidbody.rotation = Quaternion.Slerp(StartRotation,TargetRotation,TransitionTimer);
			TriggerObject.rigidbody.position = Vector3.Lerp(StartPosition,TargetPosition,TransitionTimer);
			
			if (TransitionTimer >= 1)
			{
				DoTransformation = false;
				TransitionTimer = 0;
				TriggerObject.rigidbody.isKinematic = false;
				// Both bodies are released together in the frame the move completes.
				Piece1.rigidbody.isKinematic = false;
				
				if (DeactivateMe == true)
				{
					gameObject.active = false;
				}
			}
		}
	}
	private void OnTriggerEnter (Collider other)
	{
		// Trigger activation
		if (other.attachedRigidbody != null && colliders.Count < 1 && other.attachedRigidbody.gameObject == TriggerObject)
		{
			
			
			
			if (keepVelocity == false)
			{
				TriggerObject.rigidbody.velocity = new Vector3(0,0,0);
			}
			Quaternion tmpQ = TriggerObject.rigidbody.rotation;
			tmpQ.eulerAngles = Rotation;
			TargetRotation = tmpQ;
			TargetPosition = Position;
			StartPosition = TriggerObject.rigidbody.position;
			StartRotation = TriggerObject.rigidbody.rotation;
			TriggerObject.rigidbody.isKinematic = true;
			// Frozen in the same step as the target, so collisions cannot push Piece1 during the
			// move.
			Piece1.rigidbody.isKinematic = true;
			DoTransformation = true;
			
			if (ActivateObject != null)
			{
				ActivateObject.active = true;
			}
			
			colliders.Add(other);
			
			
		}
	}
	private void OnTriggerExit (Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == TriggerObject)
		{
			colliders.Remove(other);
			
			// ActivateObject is hidden only once every recorded collider has left.
			if (colliders.Count < 1)
			{
				if (ActivateObject != null)
				{
					ActivateObject.active = false;
				}
			}
		}
	}
}

using UnityEngine;
using System.Collections.Generic;
using System;

[AddComponentMenu("Gameplay/Wind Area")]
public class WindArea : MonoBehaviour
{
    public Vector3					strength = Vector3.zero;		/// The wind strength.
	public bool 					useWorldSpace = true;			/// Should we use the world space or the local space.
	public bool						updateParticles = true;			/// Should we update attached particle emitter, even if they are set to be doing so already.
	
	internal List<GameObject>		blockers = new List<GameObject>();				/// This is a precalculated list of all the wind blockers that are insde our trigger area.
	internal List<Rigidbody>		affected = new List<Rigidbody>();				/// This is a list of all the objects that we should be affecting at the end of the update cycle.
	
	private void Start ()
	{
		
	}
	
	private void FixedUpdate ()
	{
		if (updateParticles == true)
		{
			if (particleEmitter != null)
			{
				// Particles drift with the same world-space vector that is applied as force.
				particleEmitter.worldVelocity = GetWindStrength();
			}
			else
			{
				ParticleEmitter emitter = (ParticleEmitter)gameObject.GetComponentInChildren(typeof(ParticleEmitter));
				if (emitter != null)
				{
					emitter.worldVelocity = GetWindStrength();
				}
			}
		}
		ApplyWind();
	}
	
	
	private void ApplyWind ()
	{
		// Bodies reported by OnTriggerStay since the last step are pushed here. Clearing the list
		// afterwards means a body that has left stops getting wind.
		foreach (Rigidbody body in affected)
		{
			ApplyWind(body);
		}
		
		affected.Clear();
	}
	
	// These functions build us our wind blockers and the affected bodies.
	
	private void OnTriggerEnter (Collider collider)
	{
		// A blocker is stored by its collider's object, and IsBlocked later raycasts against that
		// object's collider.
		WindBlocker blocker = collider.GetComponent(typeof(WindBlocker)) as WindBlocker;
		if (blocker != null)
		{
			blockers.Add(collider.gameObject);
		}
	}
	private void OnTriggerExit (Collider collider)
	{
		WindBlocker blocker = collider.GetComponent(typeof(WindBlocker)) as WindBlocker;
		if (blocker != null)
		{
			blockers.Remove(collider.gameObject);
		}
	}
	private void OnTriggerStay (Collider collider)
	{
		// The Contains check means a body with several colliders gets the force once per step.
		if (collider.attachedRigidbody != null && affected.Contains(collider.attachedRigidbody) == false)
		{
			affected.Add(collider.attachedRigidbody);
		}
	}
	
	
	
	// This function applies the actual wind.
	// Determinates if the strength is blocked by something and then applies wind with the wind strength vector.
	private void ApplyWind (Rigidbody body)
	{
		Vector3 wind = GetWindStrength();
		bool blocked = IsBlocked(body, wind);
		
		if (blocked == false)
		{
			body.AddForce(wind);
		}
	}
	
	
	
	
	
	/// This function checks so nothing is blocking the wind between the wind area and the rigidbody.
	/// body	parameter is the rigidbody that we are trying to affect with wind.
	/// wind	parameter is the wind vector.
	private bool IsBlocked (Rigidbody body, Vector3 wind)
	{
		// Zero wind counts as blocked, so a zero vector is never normalised and no force is added.
		if (wind.magnitude == 0)
		{
			return true;
		}
		
		// The ray runs from the body's centre of mass back against the wind. A hit on any listed
		// blocker, at any distance, shields the body.
		Ray windray = new Ray(body.worldCenterOfMass, -Vector3.Normalize(wind));
		
		RaycastHit	hit;
		
		foreach (GameObject blocker in blockers)
		{
			// Destroyed blockers compare equal to null and are skipped.
			if (blocker != null)
			{
				if (blocker.collider.Raycast (windray, out hit, Mathf.Infinity))
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// This function returns a version of our wind area that is done in global space.
	private Vector3 GetWindStrength ()
	{
		if (useWorldSpace == false)
		{
			// In local mode only the object's rotation turns the vector. Scale is not applied.
			return transform.rotation * strength;
		}
		else
		{
			return strength;
		}
	}
	
	/// This function draws the gizmos for the wind area, so that we can see where the wind is going.
	/// a green ball is drawn where the wind area is, and z yellow on the end of the line that denotes where the wind is going.
	private void OnDrawGizmos ()
	{
		
		Vector3 from = transform.position;
		
		// The gizmo line is a third of the wind vector. For example, strength (0,0,30) draws 10
		// units.
		Vector3 to = transform.position + GetWindStrength() * 0.33f;
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(from, 2);
		Gizmos.DrawLine(from,to);
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(to, 1);
	}
}

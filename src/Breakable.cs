/*
 * Breaks this object apart when a collision hits hard enough, spawning pieces from a prefab and
 * then deactivating the original or the chosen destroyOnBreak object. Swap spawns one copy at the
 * same transform, while Procedural tiles the object's world scale into a grid of boxes no larger
 * than desiredSize. FixedUpdate records the velocity that spawned pieces inherit. DoPhysicsStep
 * then gives every rigidbody in each piece its mass, an optional explosion force and that
 * inherited velocity. The notYetCollided flag lets the break run once.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Breakable")]
public class Breakable : MonoBehaviour
{
	public enum BreakableMethod
	{
		Swap, // Just shuts off the unbroken object and spawns the breakable prefab.
		Procedural // Generates breakable in a box-based manner.
	}
	
	public GameObject destroyOnBreak;
	public GameObject breakablePrefab;
	public float impactForceThreshold = 0;
	public float preserveVelocityFactor = 0.75f;

	public enum MassDistributionMethod
	{
		FromPrefab,
		FromFixedMass,
		FromMassDistribution
	}
	
	public float fixedMass;
	internal bool notYetCollided = true;
	
	public float explosionForce;
	public BreakableMethod breakableMethod;
	public MassDistributionMethod massDistributionMethod;
	public bool useExplosionForce;
	
	public bool isExplosionForceCentroid;
	public float centroidForce;
	
	public Vector3 desiredSize;
	
	public bool CallMethodBeforeDestroy;
	public string Method;
		
	private Vector3 preLinearVelocity;
	private int numClones;

	void OnCollisionEnter(Collision collision)
	{
		BreakableCheck(collision);
	}
	
	void OnCollisionStay(Collision collision)
	{
		BreakableCheck(collision);
	}
	
	void FixedUpdate()
	{
		// The physics step and its collision callbacks run after FixedUpdate, so this holds the
		// velocity from before the impact.
		preLinearVelocity = rigidbody.velocity;
	}
	
	void BreakableCheck(Collision collision)
	{
		// A static collider has no rigidbody and counts as mass 1; for example, 3 m/s against a 2
		// kg body gives 6.
		float impactForce = collision.relativeVelocity.magnitude *( (collision.rigidbody != null) ? collision.rigidbody.mass: 1f);

		// Enter and Stay both land here, but the flag is cleared after the first break. The
		// comparison is strict, so with the default threshold of 0 any nonzero relative speed
		// breaks.
		if (notYetCollided && impactForce > impactForceThreshold)
		{
			// The broadcast runs before pieces spawn and before deactivation, so receivers are
			// still active.
			if ( CallMethodBeforeDestroy )//notify anyone listening we're about to break
				BroadcastMessage(Method, this, SendMessageOptions.DontRequireReceiver);
			
			switch (breakableMethod)
			{
				case BreakableMethod.Swap:
					SwapMethod(collision);
					break;
				case BreakableMethod.Procedural:
					ProceduralMethod(collision);
					break;
				default :
					Debug.Log("Unknown breakable method: " + breakableMethod);
					break;
			}
			
			if (destroyOnBreak != null)
			{
				destroyOnBreak.SetActiveRecursively(false);
			}
			else
			{
				gameObject.SetActiveRecursively(false);
			}

			// The other body's velocities are overwritten with those stored in its
			// VelocityMiniDump, if it has one.
			if (collision.rigidbody != null && !collision.rigidbody.isKinematic)
			{
				VelocityMiniDump velocityMiniDump = collision.rigidbody.GetComponent(typeof(VelocityMiniDump)) as VelocityMiniDump;

				if (velocityMiniDump != null)
				{
					Vector3 linearVelocity = velocityMiniDump.linearVelocity;
					Vector3 angularVelocity = velocityMiniDump.angularVelocity;

					collision.rigidbody.velocity = linearVelocity;
					collision.rigidbody.angularVelocity = angularVelocity;
				}
			}
			
			notYetCollided = false;
		}
	}
	
	void SwapMethod(Collision collision)
	{
		// With one clone, the mass split in DoPhysicsStep starts from this body's whole mass.
		numClones = 1;
		GameObject clone = Instantiate(breakablePrefab, transform.position, transform.rotation) as GameObject;
		clone.transform.localScale = transform.localScale;
		DoPhysicsStep(clone, collision);
	}
	
	void DoPhysicsStep(GameObject clone, Collision collision)
	{
		Component[] rigidbodies = clone.transform.GetComponentsInChildren(typeof(Rigidbody));
		
		// FromMassDistribution divides this again by the rigidbody count per clone; for example,
		// mass 8 over 4 clones with 2 bodies each gives 1 per body.
		float distributedMass = rigidbody.mass / numClones;
		
		foreach (Rigidbody r in rigidbodies)
		{
			// Just toggle the collider on/off to make sure it initializes correctly.
			r.gameObject.active = false;
			r.gameObject.active = true;
			
			switch (massDistributionMethod)
			{
			case MassDistributionMethod.FromPrefab:
				// Do nothing, just use the prefab's original mass.
				break;
			case MassDistributionMethod.FromFixedMass:
				r.mass = fixedMass;
				break;
			case MassDistributionMethod.FromMassDistribution:
				r.mass = distributedMass / rigidbodies.Length;
				break;
			}
			
			if (useExplosionForce)
			{
				if (isExplosionForceCentroid)
				{
					// The radius is this collider's bounds diagonal; otherwise the force equals
					// the relative speed, centred on the other object.
					r.AddExplosionForce(centroidForce, rigidbody.position, collider.bounds.size.magnitude);
				}
				else
				{
					r.AddExplosionForce(collision.relativeVelocity.magnitude, collision.transform.position,
										collider.bounds.size.magnitude);
				}
			}
			
			if (rigidbody.isKinematic == false)
			{
				// The default factor of 0.75 weights the point velocity at the piece three
				// quarters against the stored linear velocity.
				r.velocity += Vector3.Lerp(preLinearVelocity, rigidbody.GetPointVelocity(r.position),
												preserveVelocityFactor);
			}
		}
	}
	
	//Attempts to imitate the former method in PhysX of breaking an object apart
	//into the specified "fragment grid size."
	void ProceduralMethod(Collision collision)
	{	
		Vector3 scaleBackup = transform.lossyScale;
		
		// Rounding up keeps each piece at or below desiredSize; for example, scale 5 with desired
		// 2 gives 3 pieces of 1.667.
		int xPieces = Mathf.CeilToInt(scaleBackup.x / desiredSize.x),
			yPieces = Mathf.CeilToInt(scaleBackup.y / desiredSize.y),
			zPieces = Mathf.CeilToInt(scaleBackup.z / desiredSize.z);

		Vector3 clonedScale = new Vector3(
			scaleBackup.x / xPieces,
			scaleBackup.y / yPieces,
			scaleBackup.z / zPieces);
		
		numClones = xPieces * yPieces * zPieces;

		for (int i = 0; i < xPieces; ++i)
		{
			for (int j = 0; j < yPieces; ++j)
			{
				for (int k = 0; k < zPieces; ++k)
				{	
					Vector3 point = new Vector3(clonedScale.x * i, clonedScale.y * j, clonedScale.z * k);
					// This offsets from the minimum corner to the piece centre, then rotates into
					// world space; for example, scale 4 with 2 pieces gives offsets of -1 and +1.
					Vector3 intantiatePos =
						transform.position
						+ transform.rotation * ( (point - transform.lossyScale / 2) + clonedScale / 2);
					GameObject clone = Instantiate(
						breakablePrefab,
						intantiatePos,
						transform.rotation
					) as GameObject;
					clone.transform.localScale = clonedScale;
					DoPhysicsStep(clone, collision);
				}
			}
		}
	}
	
	static void DebugLog(Collision collision, float impactForce)
	{
		Vector3 relVel = collision.relativeVelocity;

		//only log something interesting which is a fast fracture or with a rigidbody
		if (relVel.magnitude > 5 && collision.rigidbody != null)
		{
			Debug.Log(string.Format(
				"BREAKABLE: ImpactForce: {0}, RelativeVelocity: {1}, Mass: {2}",
				impactForce, collision.relativeVelocity.magnitude, collision.rigidbody.mass));
		}
	}
}

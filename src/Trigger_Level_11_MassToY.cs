using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/Level 11 Mass To Y")]
public class Trigger_Level_11_MassToY : MonoBehaviour 
{
	
	public Rigidbody 			TargetObject;				/// the target object that will be elavated
	public float 				InterpolationSpeed = 1;		/// interpolation speed of the elavation
	public float 				CoolDownTime = 1;			/// the cool down time befor we go back to update 
	
	internal Vector3			startPosition;				/// where is the object starting it's life
	internal Vector3			currentPosition;			/// where is the object in an interpolation
	internal Vector3 			targetPosition;				/// where will the object will move to due to Mass ot it
	internal Vector3 			bodyPosition;				// the bodyposition of the object a variable for easy access and use
	internal float 				mass;						// the new mass that can be added with the stacked objects in this area
	internal float 				oldMass;					// test if the mass has been calculating
	internal float 				interpolater = 1;			// interpolation amount.. if reaches above 1 then in done
	internal float 				coolDownTimer;				// test if the cooldowntimer has reached 0 .. if so we are free to update again
	
	internal List <GameObject>	objectsInTrigger = new List <GameObject>();
	internal List <Collider>	collidersInTrigger = new List <Collider>();
	
	void Start () {
		
		startPosition = TargetObject.position;
		
		// x is pinned to a fixed world value, and every target position shares it.
		startPosition.x = 357;
		
		targetPosition = startPosition;
		currentPosition = startPosition;
		bodyPosition = startPosition;
	}
	
	
	/// <summary>
	/// Sums the mass of bodies that report a collision. If any body is neither colliding nor
	/// flying, the result falls back to oldMass, so the target waits until things settle.
	/// </summary>
	private void CalculateMass()
	{
		
		/// calculation for the new mass
		
		mass = 0;
		
		foreach (GameObject g in objectsInTrigger)
		{
			CheckCollision check = (CheckCollision)g.GetComponent(typeof(CheckCollision));
			
			if (check.hasCollision == true)
			{
				mass += g.rigidbody.mass;
			}
			else if (check.isFlying == false)
			{
				mass = oldMass;
				break;
			}
		}
	
		
		// SetY runs only when the sum changes, and that restarts the interpolation.
		if (oldMass != mass)
		{
			SetY();
			oldMass = mass;
		}
		
	}
	
	/// Set the rigidbody to a target to which it will interpolate to over time
	private void SetY ()
	{
		// Each whole unit of mass lowers the target 8 below start, up to 56. Then 8 to 9 gives 62
		// and 9 or more gives 66. For example, mass 2.5 lowers it by 16, and mass below 1 keeps
		// the start height.
		targetPosition = startPosition;
		
		if (mass < 1)
		{
		}
		else if (mass >= 1 && mass < 2)
		{
			targetPosition.y -= 8;
		}
		else if (mass >= 2 && mass < 3)
		{
			targetPosition.y -= 16;
		}
		else if (mass >= 3 && mass < 4)
		{
			targetPosition.y -= 24;
		}
		else if (mass >= 4 && mass < 5)
		{
			targetPosition.y -= 32;
		}
		else if (mass >= 5 && mass < 6)
		{
			targetPosition.y -= 40;
		}
		else if (mass >= 6 && mass < 7)
		{
			targetPosition.y -= 48;
		}
		else if (mass >= 7 && mass < 8)
		{
			targetPosition.y -= 56;
		}
		else if (mass >= 8 && mass < 9)
		{
			targetPosition.y -= 62;
		}
		else if (mass >= 9)
		{
			targetPosition.y -= 66;
		}
		
		// The new move starts from the last position written, so the body does not jump.
		currentPosition = bodyPosition;
		interpolater = 0;
		
	}
	
	private void LearpToTargetPos ()
	{
		bodyPosition = Vector3.Lerp (currentPosition, targetPosition, interpolater);
		TargetObject.MovePosition(bodyPosition);
		// Reaches 1 after 1/InterpolationSpeed seconds, which is 1 s at the default. Lerp clamps
		// beyond that.
		interpolater += InterpolationSpeed * Time.deltaTime;
	}
	
	private void FixedUpdate ()
	{
		// The order is: finish the move, wait CoolDownTime, then recheck the mass. Because
		// interpolater starts at 1 and the timer at 0, the first step checks mass straight away.
		if (interpolater < 1){
			LearpToTargetPos();
			
		}
		else if (coolDownTimer > 0){
			coolDownTimer -= Time.deltaTime;
		}
		else {
			coolDownTimer = CoolDownTime;
			CalculateMass();
		}
	}
	
	/// make a list for to check if there is correct rigidbodies
	private void ListRigidBodies()
	{
		
		objectsInTrigger.Clear();
		
		List<Collider> discardList = new List <Collider>();
		
		foreach (Collider col in collidersInTrigger)
		{
			// Destroyed colliders compare equal to null and are pruned below.
			if (col != null)
			{
				if (col.attachedRigidbody != null && col.attachedRigidbody.gameObject != null)
				{
					GameObject g = col.attachedRigidbody.gameObject;
					
					// Only bodies with CheckCollision count, and each counts once even with
					// several colliders.
					if (g.GetComponent(typeof(CheckCollision)) != null && !objectsInTrigger.Contains(g))
					{
						objectsInTrigger.Add(g);
					}
				}
			}
			else 
			{
				discardList.Add(col);
			}
		}
		
		foreach (Collider col in discardList)
		{
			collidersInTrigger.Remove(col);
		}
		
	}
	
	
	private void OnTriggerEnter (Collider other) {
		
		if (other == null)
		{
			return;
		}
		
		// The elevated body is excluded so that its own mass is never counted.
		if (other.attachedRigidbody != null && other.attachedRigidbody != TargetObject)
		{
			if (collidersInTrigger.Contains(other) == false)
			{
				collidersInTrigger.Add(other);
			
				ListRigidBodies();
			}
		}
	}
	
	private void OnTriggerExit (Collider other) {
		
		if (other == null)
		{
			return;
		}
		
		if (other.attachedRigidbody != null && other.attachedRigidbody != TargetObject)
		{
			if (collidersInTrigger.Contains(other) == true)
			{
				collidersInTrigger.Remove(other);
				ListRigidBodies();
			}
		}
	}
	
	
}

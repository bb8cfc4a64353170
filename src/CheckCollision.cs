/*
 * Tracks contact with any body whose rigidbody lacks a ShipIdentifier, and sets isFlying after a
 * contact-free cooldown. OnCollisionStay sets hasCollision, OnCollisionExit clears it, and Update
 * runs the timer only while it is clear.
 */
using UnityEngine;

[AddComponentMenu("Physics/Check Collision")]
public class CheckCollision : MonoBehaviour
{
	internal bool hasCollision = false;
    internal float coolDownTime = 1f;
    internal bool isFlying = false;
    internal float coolDownTimer;
    internal bool timerTicking = false;
	
	void Start()
	{
		hasCollision = false;
	}
	
	void OnCollisionExit(Collision other)
	{
		hasCollision = false;
	}
	
	void Update()
	{
		if (hasCollision == false)
		{
			// coolDownTimer starts at 0, so the first contact-free frame sets isFlying at once.
			if (coolDownTimer > 0)
			{
				coolDownTimer -= Time.deltaTime;
			}
			else
			{
				isFlying = true;
				coolDownTimer = coolDownTime;
			}
		}
		else
		{
			isFlying = false;
		}
	}
	
	void OnCollisionStay(Collision other)
	{
		// Colliders without a rigidbody, such as static geometry, never count as contact.
		if (other.collider.attachedRigidbody == null) return;
		if (other.collider.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) == null)
		{
			hasCollision = true;
		}
	}
}

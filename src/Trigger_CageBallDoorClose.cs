using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Level-Specific/Trigger Cage Ball Door - Close")]
public class Trigger_CageBallDoorClose : MonoBehaviour {
	
	public GameObject				door;			/// The door that will close.
	public GameObject				ball;			/// The Ball that will fall
	public AudioSource				CloseSoundSource;	/// The Soundsource that closes the door.
	
	/// <summary>
	/// Distinct ship colliders currently inside. The door closes once this count matches the number
	/// of colliders under the ship.
	/// </summary>
	internal List<Collider>			ShipColliders = new List<Collider>();	/// ShipColliders - Not all need to be named because we have all Colliders that the Ship uses
	
	private void Awake ()
	{
		
	}
	
	// Use this for initialization
	private void Start () {
	
	}
	
	/// returns the number of colliders on a ship.
	private int GetShipColliderCount (GameObject Ship)
	{
		return Ship.GetComponentsInChildren(typeof(Collider)).Length;
		
	}
	/// adds a ship collider to the collider-list.
	private void AddShipCollider (Collider other)
	{
		bool add = false;
		bool AlreadyOnTheList = false;
		
		// Duplicates are skipped so that repeated enter events cannot inflate the count.
		foreach (Collider C in ShipColliders)
		{
			if (C == other)
			{
				AlreadyOnTheList = true;
			}
		}
		
		add = !AlreadyOnTheList;
		
		
		
		if (add == true)
		{
			ShipColliders.Add(other);
		}
		
	}
	
	/// This function determinates wether the collider or rigidbody is attached to a ship.
	private bool isShip (Collider other)
	{
		// Callers must make sure attachedRigidbody is not null. Only the rigidbody's own object is
		// checked for ShipIdentifier.
		if (other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// ON Trigger, check some stuff if we should trigger now.
	private void OnTriggerEnter (Collider other)
	{
		
		if (other.attachedRigidbody == null)
		{
			return;
		}
		
		if (isShip(other))
		{
			
			int ShipColliderCount = GetShipColliderCount(other.attachedRigidbody.gameObject);
			AddShipCollider(other);
			
			// For example, a ship with 4 colliders closes the door when the fourth distinct one is
			// inside.
			if (ShipColliders.Count >= ShipColliderCount)
			{
				CloseDoor(other);
			}
			
		}
		
		
	}
	
	/// OnTriggerExit
	private void OnTriggerExit (Collider other)
	{
		if (other.attachedRigidbody != null && isShip(other) == true)
		{
			ShipColliders.Remove(other);
		}
		
	}
	
	
	/// Closes the door and then deactivates the trigger.
	private void CloseDoor (Collider other)
	{
		door.animation.Play("close");
		
		if (CloseSoundSource != null)
		{
			CloseSoundSource.Play();
		}
		
		// Releases the ball so it can fall.
		ball.rigidbody.isKinematic = false;
		// Deactivating stops further trigger events, so the door closes only once.
		gameObject.active = false;
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}

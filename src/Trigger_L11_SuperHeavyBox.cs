/*
 * While targetObject's collider is inside this trigger, the elevator's constant force is swapped
 * for triggedForce. On exit, the force saved on entry is put back.
 */
using UnityEngine;

[AddComponentMenu("Level-Specific/Level 11 - Super Heavy Box")]
public class Trigger_L11_SuperHeavyBox : MonoBehaviour {
	
	public GameObject 			targetObject;
	public GameObject 			elevatorObject;
	public Vector3				triggedForce;
	
	private Vector3				untriggeredForce;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter (Collider other) {
		
			// Matches only colliders on targetObject itself, not on its children.
			if (other.gameObject == targetObject)
			{
				untriggeredForce = elevatorObject.constantForce.force;
				elevatorObject.constantForce.force = triggedForce;
			}
	}
	
	void OnTriggerExit (Collider other) {
		
			if (other.gameObject == targetObject)
			{
				elevatorObject.constantForce.force = untriggeredForce;
			}
	}
	
	
}

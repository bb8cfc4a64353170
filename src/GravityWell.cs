/*
 * Each fixed step, replaces the global physics gravity with a vector of length force pointing from
 * the ship toward this object. Until it is found, the ship is looked up by name. The previous
 * gravity is saved on enable and restored on disable.
 */
using UnityEngine;


[AddComponentMenu("Gameplay/Gravity Well")]
public class GravityWell: MonoBehaviour {
    public float force;
    Rigidbody ship;
    Vector3 standardGravity = new Vector3();

    void AttractObject(Rigidbody body) {
        Vector3 objectOffset = transform.position - body.position;
        objectOffset.Normalize();
        Physics.gravity = objectOffset * force;
    }

    void FixedUpdate() {
        if (ship != null) {
            AttractObject(ship);
        } else {
            GameObject spaceShip = GameObject.Find("Ship(Clone)");
            if (spaceShip != null) {
                ship = spaceShip.rigidbody;
            }
        }
    }

    void OnEnable() {
        standardGravity = Physics.gravity;
    }

    void OnDisable() {
        Physics.gravity = standardGravity;
    }
}

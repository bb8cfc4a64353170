/*
 * Mirrors the partner along X about this body's starting X while keeping its current Y and Z. With
 * a start X of 10 and the partner at 13, this body moves to 7.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/ReverseRelationship")]
public class ReverseRelationship : MonoBehaviour {
    public GameObject partner;

    private Vector3 originalPos;

    void Start() {
        originalPos = rigidbody.position;
    }

    void Update() {
        rigidbody.MovePosition(new Vector3(
                originalPos.x - (partner.rigidbody.position.x - originalPos.x), 
                rigidbody.position.y, 
                rigidbody.position.z
            ));
    }
}

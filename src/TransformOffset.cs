/*
 * Each frame, places this object at target's position plus offset.
 */
using UnityEngine;

public class TransformOffset : MonoBehaviour {
	public Vector3 offset;
	public Transform target;

	void Update () {
		transform.position = target.position + offset;
	}
}

/*
 * Each frame, outside build mode, moves this object to the active camera's position plus offset,
 * and sets its particle emitter's world velocity to gravity.
 */
using UnityEngine;

public class TransformOffsetGravityAffected : MonoBehaviour {
	public Vector3 offset;
	public Transform target;
	public ShipBuilder shipBuilder;
	
	void Update () {
		Camera cam = null;
		
		if(FixedCameraTrigger.Current != null) {
			cam = FixedCameraTrigger.Current.ghostCamera;
		}
		else if(Camera.mainCamera != null) {
			cam = Camera.mainCamera;
		}
		
		if(cam != null && !ShipBuilder.InBuildMode) {
			transform.position = cam.transform.position + offset;
		}
		
		particleEmitter.worldVelocity = Physics.gravity;
	}
}

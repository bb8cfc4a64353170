using UnityEngine;

public class VRMenuCubeRotation: MonoBehaviour {
	
	private Vector3 direction; 			// Which direction the rotation moves in

    public float speed;     // Speed of rotation
    public float speedX;    // Speed of direction swing on X
    public float speedZ;    // Speed of direction swing on Z
    public float maxAngle;  // Direction clamp
	
	void Update () {
   
        direction.x += Time.deltaTime * speedX;
        direction.z += Time.deltaTime * speedZ;
        
        // Clamps the direction
        if (direction.x < -maxAngle) {
            direction.x = -maxAngle;
            speedX *= -1;
        } else if (direction.x > maxAngle){
            direction.x = maxAngle;
            speedX *= -1;
        }
        
        if (direction.z < -maxAngle){
            direction.z = -maxAngle;
            speedZ *= -1;
        } else if (direction.z > maxAngle){
            direction.z = maxAngle;
            speedZ *= -1;
        }

        // The axis is the unnormalized direction. Y stays 0, so the axis lies in the local XZ
        // plane.
        transform.RotateAroundLocal(direction, Time.deltaTime * speed);
		
	}
}

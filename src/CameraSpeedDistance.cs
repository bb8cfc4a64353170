/*
 * Sets a SmoothCameraFollow's distance from its target according to the speed of the target's
 * rigidbody, easing toward the wanted value each frame. Other components can suspend this through
 * AquireControl and ReleaseControl, which are counted and must be called in pairs.
 */
using UnityEngine;

/// <summary>
/// Camera Speed Distance.
/// Changes the distance between a SmoothCameraFollow camera and it's target
/// depending on the target's speed.
/// </summary>
[RequireComponent(typeof(SmoothCameraFollow))]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Camera/Camera Speed Distance")]
public class CameraSpeedDistance : MonoBehaviour
{
	private SmoothCameraFollow follow;
	private float currentDistance;
	private int refCountControl;
	public SpeedAtDistance minSpeedAtDistance;
	public SpeedAtDistance maxSpeedAtDistance;

	public float zoomSpeed;

	private void Awake()
	{
		follow = GetComponent(typeof(SmoothCameraFollow)) as SmoothCameraFollow;
		follow.distance = minSpeedAtDistance.distance;
		currentDistance = follow.distance;
	}

	private void LateUpdate()
	{
		// Skipped while any holder has control, so another script can set the distance without
		// this one overriding it.
		if (refCountControl != 0 || follow.target == null)
		{
			return;
		}

		//Gets ship speed
		float shipSpeed = follow.target.rigidbody.velocity.magnitude;
		float cameraDistance = follow.distance;
		float distanceWanted = 0f;

		if (shipSpeed < minSpeedAtDistance.speed)
		{
			distanceWanted = minSpeedAtDistance.distance;
		}
		else if (shipSpeed > maxSpeedAtDistance.speed)
		{
			distanceWanted = maxSpeedAtDistance.distance;
		}
		else
		{
			// Between the two points distance is linear in speed: with points (10, 20) and (50,
			// 60), speed 30 gives t 0.5 and a distance of 40.
			float t = ((shipSpeed - minSpeedAtDistance.speed) / (maxSpeedAtDistance.speed - minSpeedAtDistance.speed));
			distanceWanted = Mathf.Lerp(minSpeedAtDistance.distance, maxSpeedAtDistance.distance, t);
		}


		
		float distanceDelta = distanceWanted - cameraDistance;
		// Each frame closes the fraction zoomSpeed * deltaTime of the gap: a gap of 10, zoomSpeed
		// 2 and deltaTime 0.02 moves 0.4.
		currentDistance += distanceDelta * zoomSpeed * Time.deltaTime;
		follow.distance = currentDistance;
	}

	internal void AquireControl()
	{
		refCountControl++;
	}

	internal void ReleaseControl()
	{
		refCountControl--;
		if (refCountControl == 0)
		{
			// Resyncs with the distance set while control was held, so easing continues from
			// there.
			currentDistance = follow.distance;
		}
	}

	[System.Serializable]
	public class SpeedAtDistance
	{
		public float speed;
		public float distance;
	}
}

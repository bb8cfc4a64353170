/*
 * While a ship is inside, takes control from the camera's CameraSpeedDistance and moves the
 * SmoothCameraFollow distance toward camDistance at 250 units per second.
 */
using UnityEngine;

/// <summary>
/// Camera distance trigger.
/// </summary>
[AddComponentMenu("Camera/Camera Distance Trigger")]
public class Trigger_CamDistance : MonoBehaviour
{
	public Camera cam;

	public float camDistance = 150f;

	/// <summary>
	/// -1 means idle, 1 means growing the distance, and 2 means shrinking it.
	/// </summary>
	private float targetDist = -1f;
	private SmoothCameraFollow smooth;
	private CameraSpeedDistance cameraSpeedDistance;
	private int refControlCount;

	private void Start()
	{
		smooth = (SmoothCameraFollow)cam.GetComponent(typeof(SmoothCameraFollow));
		cameraSpeedDistance = (CameraSpeedDistance)cam.GetComponent(typeof(CameraSpeedDistance));
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
		{
			// Each ship collider acquires once on entry and releases once on exit, keeping the
			// counts paired.
			cameraSpeedDistance.AquireControl();
			refControlCount++;
			if (smooth.distance < camDistance)
			{
				targetDist = 1f;
			}
			else if (smooth.distance > camDistance)
			{
				targetDist = 2f;
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
		{
			refControlCount--;
			if (refControlCount == 0)
			{
				targetDist = -1f;
			}
			cameraSpeedDistance.ReleaseControl();
		}
	}

	private void Update()
	{
		if(targetDist == 1)
		{
			if(smooth.distance < camDistance)
			{
				// After the step that reaches or passes camDistance, the next frame finds the
				// target met and sets the mode back to idle.
				smooth.distance += Time.deltaTime*250;
			}
			else
			{
				targetDist = -1;
			}
		}
		else if(targetDist == 2)
		{
			if(smooth.distance > camDistance)
			{
				smooth.distance -= Time.deltaTime*250;
			}
			else
			{
				targetDist = -1;
			}
		}
	}
}

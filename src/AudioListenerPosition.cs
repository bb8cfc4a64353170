using UnityEngine;

/// <summary>
/// Audio Listener Position.
/// Sets the audio listener position to intersect a pseudo plane in front of where the camera is looking at.
/// Useful when using a side scroller camera. I personally recommend using it on a empty GameObject so it is easier to reference
/// the intersection point (as I do).
/// </summary>
[RequireComponent(typeof(AudioListener))]
public class AudioListenerPosition : MonoBehaviour
{
	public float Distance = 0.85f;

	private void Update()
	{
		Camera camera = GameObject.FindGameObjectWithTag("MainCamera").camera;
		if (camera != null)
		{
			Vector3 center = camera.transform.position;
			Vector3 forward = camera.transform.forward;

			Ray ray = new Ray(center, forward);
			// Plane through the world origin facing +Z; if the camera ray is parallel to it or
			// points away, Raycast fails and the listener keeps its last position.
			Plane plane = new Plane(Vector3.forward, Vector3.zero);
			float distance;
			if (plane.Raycast(ray, out distance))
			{
				Vector3 target = ray.GetPoint(distance);

				float cameraDistance = (target - center).magnitude;
				// Distance is a fraction of the camera-to-plane length: 0.85 with the plane 20
				// units away puts the listener 17 units along the view.
				float desiredDistance = cameraDistance * Distance;
				Vector3 position = center + (forward * desiredDistance);
				transform.position = position;
				transform.LookAt(target);
			}
		}
	}
}

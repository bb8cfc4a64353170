/*
 * Keeps the camera a set distance behind the target along the target's yaw and a set height above
 * it, damping yaw and height each frame and always facing the target. The static Disabled flag
 * pauses every instance at once and is cleared in Awake.
 */
using UnityEngine;

/// <summary>
/// Smooth Camera Follow.
/// Follows the target through space smoothly.
/// </summary>
[AddComponentMenu("Camera/Smooth Camera Follow")]
public class SmoothCameraFollow : MonoBehaviour
{
	public Transform target;
	public static bool Disabled;

	public float distance = 10f;
	public float height = 5f;

	public float heightDamping = 2f;
	public float rotationDamping = 3f;

	private void Awake()
	{
		Disabled = false;
		transform.position = GetWantedPosition();
	}

	public Vector3 GetWantedPosition()
	{
		// Only yaw is used, so target pitch and roll leave the camera alone; a target at the
		// origin with yaw 0, distance 10 and height 5 gives (0, 5, -10).
		Quaternion rotation = Quaternion.Euler(0f, target.eulerAngles.y, 0f);
		float heightPosition = target.position.y + height;
		Vector3 output = target.position - rotation * Vector3.forward * distance;
		output.y = heightPosition;
		return output;
	}

	public Quaternion GetWantedRotation()
	{
		Quaternion oldRotation = transform.rotation;
		// Computes the rotation with LookAt, then restores the old one so the camera is left
		// unchanged.
		transform.LookAt(target);
		Quaternion rotation = transform.rotation;
		transform.rotation = oldRotation;
		return rotation;
	}

	private void LateUpdate()
	{
		if (!target || Disabled)
		{
			return;
		}

		float wantedRotation = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotation = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damp angle around y
		currentRotation = Mathf.LerpAngle(currentRotation, wantedRotation, rotationDamping * Time.deltaTime);

		// Damp height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotationQuaternion = Quaternion.Euler(0f, currentRotation, 0f);

		// Only yaw and height are damped; the horizontal distance is applied exactly each frame.
		transform.position = target.position;
		transform.position -= currentRotationQuaternion * Vector3.forward * distance;

		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		
		transform.LookAt(target);
	}
}

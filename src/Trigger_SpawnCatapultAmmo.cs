using UnityEngine;

/// <summary>
/// Reloads a catapult: when the arm (triggerObject) has swung back to its loading position and nothing has been
/// inside the trigger for delay seconds, a new spawnObject is spawned there. The arm's up axis is compared with its
/// direction at the start (loading) and with that direction turned by triggerRotation (thrown).
/// </summary>
[AddComponentMenu("Triggers/Spawn Catapult Ammo")]
public class Trigger_SpawnCatapultAmmo : MonoBehaviour
{
	public GameObject			spawnObject;					/// The ammo prefab.
	public GameObject			triggerObject;					/// The catapult arm.
	public Vector3				triggerRotation;				/// How far the arm turns when it throws, in euler angles.
	public float				Precition = 0.01f;				/// How close (in cosine) the arm must be to a position.
	public float				delay = 1;						/// Seconds the loaded arm must be empty before new ammo is spawned.

	internal bool				inMe;							/// Is something (the ammo) inside the trigger.
	internal float				timer;							/// Seconds the loaded arm has been empty.
	internal Vector3			initialDirection;				/// The arm's direction in its loading position.
	internal Vector3			maxDirection;					/// The arm's direction when it has thrown.
	internal float				initialDotAngle;				/// The cosine of the angle between the two.

	private void Start ()
	{
		initialDirection = triggerObject.transform.up;
		maxDirection = Quaternion.Euler(triggerRotation) * initialDirection;
		initialDotAngle = Vector3.Dot(initialDirection, maxDirection);
	}

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject != triggerObject)
		{
			inMe = true;
		}
	}

	private void OnTriggerStay (Collider other)
	{
		OnTriggerEnter(other);
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject != triggerObject)
		{
			inMe = false;
			timer = 0;
		}
	}

	private void Update ()
	{
		float dot = Vector3.Dot(triggerObject.transform.up, initialDirection);
		if (dot <= initialDotAngle + Precition)
		{
			// thrown: the ammo is gone
			inMe = false;
			timer = 0;
		}
		else if (!inMe && dot >= 1 - Precition)
		{
			timer += Time.deltaTime;
			if (timer >= delay)
			{
				Instantiate(spawnObject, transform.position, transform.rotation);
				inMe = true;
				timer = 0;
			}
		}
	}
}

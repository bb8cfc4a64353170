using UnityEngine;

/// <summary>
/// Keeps a cannon loaded: when nothing has been inside the trigger for delay seconds, a new spawnObject (cannon ball)
/// is spawned there.
/// </summary>
[AddComponentMenu("Triggers/Spawn Cannon Ammo")]
public class Trigger_SpawnCannonAmmo : MonoBehaviour
{
	public GameObject			spawnObject;					/// The ammo prefab.
	public float				delay = 1;						/// Seconds the trigger must be empty before new ammo is spawned.

	internal bool				inMe;							/// Is something (the ammo) inside the trigger.
	internal float				timer;							/// Seconds the trigger has been empty.

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody != null)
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
		if (other.attachedRigidbody != null)
		{
			inMe = false;
			timer = 0;
		}
	}

	private void Update ()
	{
		if (inMe)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer >= delay)
		{
			Instantiate(spawnObject, transform.position, transform.rotation);
			inMe = true;
			timer = 0;
		}
	}
}

using UnityEngine;

/// <summary>
/// Spawns a copy of Spawn at the trigger's position plus Offset each time Trigger enters the trigger.
/// </summary>
[AddComponentMenu("Triggers/Spawn Object")]
public class Trigger_SpawnObject : MonoBehaviour
{
	public GameObject			Trigger;						/// The object that spawns.
	public GameObject			Spawn;							/// The prefab that is spawned.
	public Vector3				Offset;							/// Where, from the trigger's position.

	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject == Trigger || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == Trigger))
		{
			Instantiate(Spawn, transform.position + Offset, Spawn.transform.rotation);
		}
	}
}

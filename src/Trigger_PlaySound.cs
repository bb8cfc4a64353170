using UnityEngine;

/// <summary>
/// Plays Source when TriggerObject enters the trigger; with playOnce only the first time.
/// </summary>
[AddComponentMenu("Triggers/Play Sound")]
public class Trigger_PlaySound : MonoBehaviour
{
	public AudioSource			Source;							/// The sound to play.
	public GameObject			TriggerObject;					/// The object that plays it.
	public bool					playOnce = true;				/// Play only the first time.

	internal bool				soundPlayed;					/// Has the sound been played.

	private void OnTriggerEnter (Collider other)
	{
		if (playOnce && soundPlayed)
		{
			return;
		}
		if (other.gameObject == TriggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == TriggerObject))
		{
			Source.Play();
			soundPlayed = true;
		}
	}
}

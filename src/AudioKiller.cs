using UnityEngine;

[AddComponentMenu("Audio/Audio Killer")]
public class AudioKiller : MonoBehaviour {

	public AudioSource source;
	internal bool hasPlayed = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (source != null)
		{
			// Waits until the source is seen playing before watching for it to stop. A source that
			// never starts keeps the object alive.
			if (!hasPlayed)
			{
				if (source.isPlaying)
					hasPlayed = true;
			}
			else
			{
				if (!source.isPlaying)
				{
					Destroy(gameObject);
				}
			}
		}
	}
}

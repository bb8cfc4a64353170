/*
 * Keeps a single music player whose Sound plays with no distance falloff; F1 toggles pause, and
 * StartMusic begins playback.
 */
using UnityEngine;

[RequireComponent(typeof(Sound))]
public class MusicHandler : MonoBehaviour
{
	private Sound music;

	void Awake()
	{
		Utility.EnsureOneInstance<MusicHandler>();
		// StartMusic uses this static reference, so it can only work after Awake has run.
		instance = this;

		music = this.gameObject.GetComponent<Sound>();
		music.isMusic = true;
		music.ignoreDistance = true;
        music.AudioSource.playOnAwake = false;
		music.Stop();
	}
	
	void Update () {

		if (Input.GetKeyDown(KeyCode.F1))
		{
			if (music.IsPlaying)
				music.Pause();
			else
				music.Resume();
		}

	}

	static MusicHandler instance;

	public static void StartMusic()
	{
		// In the editor this call does nothing.
		if (!Application.isEditor)
			instance.music.Play();
	}
}

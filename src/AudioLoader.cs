/*
 * Loads an audio clip from a path or address at Awake and plays it through an AudioSource it adds,
 * configured from the public fields.
 */
using UnityEngine;

public class AudioLoader : MonoBehaviour {
	public string url;
    [HideInInspector]
	public AudioSource Audio;
	
	public float Volume = 1;
	public float Pitch = 1;
	public float MinVolume;
	public float MaxVolume = 1;
	public float RolloffFactor = 0.1f;
	public bool Loop;
	public bool PlayOnAwake = true;
	
	void Awake() {
		// The length check keeps Substring from throwing on urls shorter than the seven-character
		// scheme prefix.
		string pathHeader = this.url.Length < 7 ? (string.Empty) : (this.url.Substring(0, 7));
		WWW www;
		if (pathHeader == "file://" || pathHeader == "http://")
			www = new WWW(this.url);
		else
			www = new WWW(System.IO.Path.Combine("file://Sounds\\", this.url));
		AudioClip clip = www.audioClip;
		
		Audio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		Audio.loop = Loop;
		Audio.volume = Volume;
		Audio.pitch = Pitch;
		Audio.minVolume = MinVolume;
		Audio.maxVolume = MaxVolume;
		Audio.rolloffFactor = RolloffFactor;
		Audio.playOnAwake = PlayOnAwake;
		Audio.clip = clip;
		if (PlayOnAwake)
			Audio.Play();
		else
			Audio.Stop();
	}
	
	/// <summary>
	/// Stopping first makes Play restart the clip from its beginning.
	/// </summary>
	public void StopRewindPlay() {
		this.Audio.Stop();
		this.Audio.Play();
	}
}

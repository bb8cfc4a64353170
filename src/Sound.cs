/*
 * Plays an AudioSource with its own loudness curve and distance falloff, scaled by a static music
 * or sound volume. The public fields hold inspector values; the property setters clamp them and
 * derive the perceptual loudness values and the rolloff exponent. CalculateVolume runs each frame
 * while the source plays, measuring the distance to AudioEffectManager.AudioListener and clamping
 * the result between the minimum and maximum loudness.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sound
/// </summary>
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Audio/Sound")]
[ExecuteInEditMode]
public class Sound : MonoBehaviour
{
	public static float MusicVolume = 1f;
	public static float SoundVolume = 1f;

	public AudioSource AudioSource;
	public ClipList ClipList;

	public float volume = 1f;
	public float minVolume;
	public float maxVolume = 1f;
	public float rolloffFactor = 1f;
	public float rolloffThreshold = 1f;
	public bool ignoreDistance;
	public bool isMusic;

	private float loudness;
	private float minLoudness;
	private float maxLoudness;
	private float rolloffExponent;

	public bool IsPlaying
	{
		get { return AudioSource.isPlaying; }
	}

	/// <summary>
	/// Must be between 0 and 1.
	/// </summary>
	public float Volume
	{
		get { return loudness; }
		set
		{
			volume = Mathf.Clamp01(value);
			// Perceptual curve: volume 0.5 gives 0.5 raised to log2 of the square root of 10,
			// about 0.316.
			loudness = Mathf.Pow(volume, loudnessExponent);
		}
	}

	/// <summary>
	/// Must be smaller than or equal to maxVolume
	/// </summary>
	public float MinVolume
	{
		get { return minLoudness; }
		set
		{
			minVolume = Mathf.Clamp(value, 0f, maxVolume);
			minLoudness = Mathf.Pow(minVolume, loudnessExponent);
		}
	}

	/// <summary>
	/// Must be bigger than or equal to minVolume.
	/// </summary>
	public float MaxVolume
	{
		get { return maxLoudness; }
		set
		{
			maxVolume = Mathf.Clamp(value, minVolume, 1f);
			maxLoudness = Mathf.Pow(maxVolume, loudnessExponent);
		}
	}

	/// <summary>
	/// Must be greater than or equal to 0.
	/// </summary>
	public float RolloffFactor
	{
		get { return rolloffExponent; }
		set
		{
			rolloffFactor = Mathf.Max(value, 0f);
			// Loudness halves at (1 / rolloffFactor + 1) times rolloffThreshold: factor 1 gives
			// exponent -1, halving at twice the threshold, and factor 0 gives exponent 0, removing
			// falloff.
			rolloffExponent = Mathf.Log(0.5f, 1f / rolloffFactor + 1f);
		}
	}

	/// <summary>
	/// Must be greater than or equal to 0.
	/// </summary>
	public float RolloffThreshold
	{
		get { return rolloffThreshold; }
		set
		{
			rolloffThreshold = Mathf.Max(value, 0f);
		}
	}

	private float loudnessExponent = Mathf.Log(Mathf.Sqrt(10f), 2f);

	public void Play()
	{
		if (isMusic)
		{
			AudioSource.Play();
		}
		else
		{
			if (ClipList == null)
			{
				throw new InvalidOperationException("Can only use Sound.Play if a ClipList is assigned.");
			}
			else
			{
				// The integer Random.Range excludes its upper bound, so every index lies within
				// the list.
				int clip = UnityEngine.Random.Range(0, ClipList.Clips.Length);
				AudioSource.clip = ClipList.Clips[clip];
				AudioSource.Play();
			}
		}
		if (AudioEffectManager.AudioListener != null)
		{
			CalculateVolume();
		}
	}

	public void Pause()
	{
		AudioSource.Pause();
	}

	public void Resume()
	{
		AudioSource.Play();
	}

	public void Stop()
	{
		AudioSource.Stop();
	}

	private void Awake()
	{
		// In the editor outside play mode, the source is auto-assigned only when the object holds
		// a single AudioSource and a single Sound.
		if (!Application.isPlaying && AudioSource == null
			&& GetComponents(typeof(AudioSource)).Length < 2
			&& GetComponents(GetType()).Length < 2)
		{
			AudioSource = audio;
		}
		// MinVolume is applied before MaxVolume because each setter clamps against the other
		// field's current value.
		MinVolume = minVolume;
		MaxVolume = maxVolume;
		Volume = volume;
		RolloffFactor = rolloffFactor;
		if (AudioSource != null && Application.isPlaying)
		{
			// The source's own limits are widened and its rolloff zeroed so the volume computed
			// here is applied without further attenuation.
			AudioSource.minVolume = 0f;
			AudioSource.maxVolume = 1f;
			AudioSource.rolloffFactor = 0f;
			if (AudioEffectManager.AudioListener != null)
			{
				CalculateVolume();
			}
			else
			{
				AudioSource.volume = minLoudness;
			}

			if (AudioSource.playOnAwake && ClipList != null)
			{
				if (AudioSource.isPlaying)
				{
					AudioSource.Stop();
				}
				AudioEffectManager.Play(this);
			}
		}

		if (Application.isEditor && Application.isPlaying)
		{
			StartCoroutine(RefreshProperties());
		}
	}

	private IEnumerator RefreshProperties()
	{
		while (true)
		{
			// Reapplies one property per frame in turn, so inspector edits during play take effect
			// within four frames.
			Volume = volume;
			yield return 0;

			MinVolume = minVolume;
			yield return 0;

			MaxVolume = maxVolume;
			yield return 0;

			RolloffFactor = rolloffFactor;
			yield return 0;
		}
	}

	private void Update()
	{
		if (Application.isPlaying && AudioSource != null && AudioSource.isPlaying)
		{
			CalculateVolume();
		}
	}

	public void CalculateVolume()
	{
		if (ignoreDistance)
		{
			AudioSource.volume = maxLoudness * GetVolumeModifier();
		}
		else
		{
			float distance = Vector3.Distance(transform.position, AudioEffectManager.AudioListener.transform.position);
			float distanceProportion = distance / rolloffThreshold;
			// Within the threshold the proportion is under 1, so a negative exponent pushes the
			// result above loudness; the clamp keeps it between minLoudness and maxLoudness.
			float newLoudness = Mathf.Pow(distanceProportion, rolloffExponent) * loudness;
			AudioSource.volume = Mathf.Clamp(newLoudness, minLoudness, maxLoudness) * GetVolumeModifier();
		}
	}

	private float GetVolumeModifier()
	{
		return (isMusic ? MusicVolume : SoundVolume);
	}
}

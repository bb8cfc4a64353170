/*
 * Plays one-shot sounds and rate-limits each ClipList with a cooldown. Initialize builds a fixed
 * pool of Sound objects under one parent object, and it must run before Play or Update because
 * both read the shared dictionary. A Play call returns false while its list's remaining cooldown
 * is above zero; otherwise it plays and resets that cooldown to CooldownTime. Update subtracts the
 * frame time from every entry, and the ClipList overload takes its objects from the pool in
 * round-robin order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public static class AudioEffectManager {
    /// <summary>
    /// Reference-type box for a cooldown, so Update can lower the stored value through the object
    /// without assigning to the dictionary while enumerating its keys, which would break the
    /// enumeration.
    /// </summary>
    private class FloatWrapper {
        public float Value;

        public FloatWrapper(float value) {
            this.Value = value;
        }

        public static implicit operator float(FloatWrapper source) {
            return source.Value;
        }
    }

    public static AudioListener AudioListener;
    /// <summary>
    /// Remaining cooldown seconds per ClipList; a list plays again only once its value is zero or
    /// below. With CooldownTime 0.25 at 60 frames per second, about 15 frames pass before the next
    /// play.
    /// </summary>
    private static Dictionary<ClipList, FloatWrapper> activeClips;
    private static GameObject mainFolder;
    private static List<Sound> audioObjectBuffer;
    private static int bufferIndex;

    public static bool Play(Sound sound) {
        if (activeClips.ContainsKey(sound.ClipList)) {
            // The implicit conversion to float lets the wrapper be compared with zero directly.
            if (activeClips[sound.ClipList] > 0) {
                return false;
            }    
        }
        
        // This overload plays a Sound supplied by the caller rather than one from the pool.
        sound.Play();
        activeClips[sound.ClipList] = new FloatWrapper(sound.ClipList.CooldownTime);
        return true;
    }

    public static bool Play(ClipList clips, Vector3 worldPosition, float volume, float rolloffFactor, float rolloffThreshold, float pitch, bool ignoreDistance) {
        bool shouldPlay = activeClips.ContainsKey(clips);
        if (shouldPlay) {
            if (activeClips[clips] > 0) {
                return false;
            }
        }
        
        Sound soundObject = GetObject();
        // The pooled object may still be playing an earlier sound, so it is stopped before reuse.
        soundObject.AudioSource.Stop();
        soundObject.transform.position = worldPosition;
        soundObject.ignoreDistance = ignoreDistance;
        
        // The int overload excludes its upper bound, so an index from 0 to Length - 1 is picked at
        // random.
        int clipIndex = UnityEngine.Random.Range(0, clips.Clips.Length);
        soundObject.AudioSource.clip = clips.Clips[clipIndex];
        soundObject.AudioSource.pitch = pitch;
        soundObject.Volume = volume;
        soundObject.RolloffFactor = rolloffFactor;
		soundObject.RolloffThreshold = rolloffThreshold;
        soundObject.CalculateVolume();
        
        soundObject.AudioSource.Play();
        
        // Reusing the existing wrapper avoids a new allocation when the key is already present.
        if (shouldPlay) {
            activeClips[clips].Value = clips.CooldownTime;
        } else {
            activeClips[clips] = new FloatWrapper(clips.CooldownTime);
        }
        
        return true;
    }
    
    public static void Initialize(int audioBufferSize) {
        activeClips = new Dictionary<ClipList, FloatWrapper>(64);

        mainFolder = new GameObject("Sounds");

        audioObjectBuffer = new List<Sound>(audioBufferSize);
        for (int i = 0; i < audioBufferSize; ++i) {
            GameObject gObject = new GameObject("Sound");
            gObject.transform.parent = mainFolder.transform;
            AudioSource source = (AudioSource)gObject.AddComponent(typeof(AudioSource));
            Sound sound = (Sound)gObject.AddComponent(typeof(Sound));
			
			source.minVolume = 0;
			source.maxVolume = 1;
			source.rolloffFactor = 0;
            
            sound.AudioSource = source;
            
            source.playOnAwake = false;
            source.loop = false;

            audioObjectBuffer.Add(sound);
        }
        bufferIndex = 0;
    }
    
    public static void Update() {
        foreach (ClipList clip in activeClips.Keys) {
            // Values keep falling below zero until RemoveOldClips drops the entry or a play resets
            // it.
            activeClips[clip].Value -= Time.deltaTime;
        }

    }
        
    public static void RemoveOldClips() {
        // Iterates a copy because removing from the dictionary being enumerated would throw.
        Dictionary<ClipList, FloatWrapper> dict = new Dictionary<ClipList, FloatWrapper>(activeClips);
        foreach (KeyValuePair<ClipList, FloatWrapper> pair in dict) {
            if (pair.Value <= 0) {
                activeClips.Remove(pair.Key);
            }
        }
    }
    
    private static Sound GetObject() {
        // With a pool of 3 the indices run 0, 1, 2, 0, so the fourth request takes over the first
        // object.
        Sound returnee = audioObjectBuffer[bufferIndex];

		if (++bufferIndex >= audioObjectBuffer.Count)
            bufferIndex = 0;

        return returnee;
    }
}

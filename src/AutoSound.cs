/*
 * Plays a random clip from its ClipList once, at the object's position, when the object awakes;
 * the manager's cooldown may skip it.
 */
using UnityEngine;

[AddComponentMenu("Audio/Auto Sound")]
public class AutoSound : MonoBehaviour {
    public ClipList Sounds;
    public bool IgnoreDistance;
    
    public float Volume = 1;
    public float RolloffFactor = 1;
	public float RolloffThreshold = 40;
    public float Pitch = 1;
    
    void Awake() {
        AudioEffectManager.Play(Sounds, transform.position, Volume, RolloffFactor, RolloffThreshold, Pitch, IgnoreDistance);
    }
}

/*
 * Asset grouping clips that share one play cooldown, a quarter second by default.
 */
using UnityEngine;

public class ClipList : ScriptableObject {
    public float CooldownTime = .250f;
    public AudioClip[] Clips;
}

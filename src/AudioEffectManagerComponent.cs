/*
 * Scene component that sets up and drives the static sound manager: Awake builds the pool with
 * MaxSounds objects, Start hands it a listener, and Update lowers the cooldowns once per frame.
 */
using System;
using UnityEngine;

[AddComponentMenu("Audio/Audio Manager")]
public class AudioEffectManagerComponent : MonoBehaviour {
    public AudioListener AudioListener;
    public int MaxSounds = 32;
    
    void Awake() {
        UnityEngine.Object[] managerList = UnityEngine.Object.FindObjectsOfType(typeof(AudioEffectManagerComponent));
        // Each extra instance would call Initialize again and add another cooldown tick per frame.
        if (managerList.Length > 1)
            Debug.LogError("More than one Audio manager component placed in the scene. " + 
                "This will lead to decreased cooldown times (update is run more than once each frame), dropped objects and unnecessary object allocation.");

        AudioEffectManager.Initialize(MaxSounds);
    }
    
    // Use this for initialization
    void Start () {
        // With no listener assigned, the first one found in the scene is used; if none exists, the
        // manager's listener is left as it was.
        if (AudioListener == null) {
            AudioListener listener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (listener != null) {
                AudioEffectManager.AudioListener = listener;    
            }
        } else {
            AudioEffectManager.AudioListener = AudioListener;
        }
    }
    
    // Update is called once per frame
    void Update () {
        AudioEffectManager.Update();    
    }
}

// Stand-in for the Unity engine (UnityEngine): AudioSource, AudioClip and AudioListener, data only (nothing is heard); see README.
namespace UnityEngine
{
    /// <summary>A sound: a blank placeholder with a length in seconds (0 unless the host sets one).</summary>
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays a clip: keeps its settings and whether it is playing, by the clock of Time.time.</summary>
    public class AudioSource : Behaviour
    {
        [System.NonSerialized]
        bool playing;
        [System.NonSerialized]
        float startTime;
        [System.NonSerialized]
        float pausedAfter;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1.0f;
        public float pitch { get; set; } = 1.0f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minVolume { get; set; }
        public float maxVolume { get; set; } = 1.0f;
        public float rolloffFactor { get; set; } = 1.0f;

        /// <summary>True after Play until Stop or Pause, or until a non-looping clip's length has passed.</summary>
        public bool isPlaying
        {
            get
            {
                return playing && clip != null && enabled && gameObject.active
                    && (loop || Time.time - startTime < clip.length);
            }
        }

        internal override void EngineAwake()
        {
            if (playOnAwake && enabled)
            {
                Play();
            }
        }

        /// <summary>Starts the clip (a paused one where it stopped); a null clip or a disabled source does not play.</summary>
        public void Play()
        {
            if (clip == null || !enabled || !gameObject.active)
            {
                return;
            }
            startTime = Time.time - pausedAfter;
            pausedAfter = 0.0f;
            playing = true;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                pausedAfter = Time.time - startTime;
            }
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            pausedAfter = 0.0f;
        }

        /// <summary>A one-shot sound does not change isPlaying.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1.0f) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1.0f) { }
    }

    /// <summary>The ears of the scene; the global volume and pause are kept.</summary>
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1.0f;
        public static bool pause { get; set; }
    }
}

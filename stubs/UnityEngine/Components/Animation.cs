// Stand-in for the Unity engine (UnityEngine): Animation, AnimationState and AnimationEvent, data only (nothing moves; a clip is zero seconds long unless its length is set); see README.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>The legacy animation player: it keeps named states and whether one is playing.</summary>
    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        public WrapMode wrapMode { get; set; }

        /// <summary>The state of that name, made (zero-length) when first asked for.</summary>
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                AnimationState state = new AnimationState(name);
                states.Add(state);
                return state;
            }
        }

        /// <summary>True while a started state has time left (or loops).</summary>
        public bool isPlaying
        {
            get { return states.Exists(s => s.IsPlaying(wrapMode)); }
        }

        /// <summary>Plays the first (default) state; false when there is none.</summary>
        public bool Play()
        {
            return states.Count > 0 && Play(states[0].name, PlayMode.StopSameLayer);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>Starts the state (from the start unless it is still playing) and stops the others.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in states)
            {
                if (s != state)
                {
                    s.enabled = false;
                    s.time = 0.0f;
                }
            }
            if (!state.IsPlaying(wrapMode))
            {
                state.time = 0.0f;
            }
            state.enabled = true;
            return true;
        }
    }

    /// <summary>One clip of an Animation: its time runs with Time.time times speed while it is enabled.</summary>
    [System.Serializable]
    public class AnimationState
    {
        [System.NonSerialized]
        bool on;
        [System.NonSerialized]
        float startTime;
        [System.NonSerialized]
        float timeAtStart;
        float stateSpeed = 1.0f;

        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }

        public float time
        {
            get { return on ? timeAtStart + (Time.time - startTime) * stateSpeed : timeAtStart; }
            set
            {
                timeAtStart = value;
                startTime = Time.time;
            }
        }

        public float speed
        {
            get { return stateSpeed; }
            set
            {
                time = time;
                stateSpeed = value;
            }
        }

        public bool enabled
        {
            get { return on; }
            set
            {
                time = time;
                on = value;
            }
        }

        internal bool IsPlaying(WrapMode animationWrapMode)
        {
            WrapMode mode = wrapMode == WrapMode.Default ? animationWrapMode : wrapMode;
            return on && (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length);
        }
    }

    /// <summary>An event of an animation clip, handed to the method it names.</summary>
    public class AnimationEvent
    {
        public string stringParameter { get; set; } = string.Empty;
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public string functionName { get; set; } = string.Empty;
        public float time { get; set; }
    }
}

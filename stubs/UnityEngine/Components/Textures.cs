// Stand-in for the Unity engine (UnityEngine): RenderTexture and MovieTexture, data only (nothing is drawn or played; a movie lasts the duration the host gives it); see README.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }

    /// <summary>A texture a camera renders into: only its size is kept.</summary>
    public class RenderTexture : Texture
    {
        internal int depthBits;

        public RenderTexture(int width, int height, int depth)
        {
            textureWidth = width;
            textureHeight = height;
            depthBits = depth;
        }

        public static RenderTexture active { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
        public bool Create() { return true; }
        public void Release() { }
    }

    /// <summary>A movie: after Play it is playing for its duration, or while it loops.</summary>
    public class MovieTexture : Texture
    {
        [System.NonSerialized]
        bool playing;
        [System.NonSerialized]
        float startTime;
        AudioClip clip;

        public bool loop { get; set; }
        public float duration { get; set; }
        public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }

        /// <summary>The movie's sound track: a zero-length clip named after the movie.</summary>
        public AudioClip audioClip
        {
            get
            {
                if (clip == null)
                {
                    clip = new AudioClip();
                    clip.name = name;
                }
                return clip;
            }
        }

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
}

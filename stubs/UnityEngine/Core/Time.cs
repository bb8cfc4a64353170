// Stand-in for the Unity engine (UnityEngine): Time, plain and working; see README.
namespace UnityEngine
{
    /// <summary>Game time: one frame is 0.02 s times timeScale.</summary>
    public static class Time
    {
        public const float FrameSeconds = 0.02f;

        static float scale = 1.0f;
        internal static bool inFixedStep;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0.0f ? 0.0f : value; }
        }

        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : FrameSeconds * scale; }
        }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            time += FrameSeconds * scale;
            realtimeSinceStartup += FrameSeconds;
        }
    }
}

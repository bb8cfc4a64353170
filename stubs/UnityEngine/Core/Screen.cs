// Stand-in for the Unity engine (UnityEngine): Screen and Resolution, plain; see README.
namespace UnityEngine
{
    /// <summary>A screen mode.</summary>
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    /// <summary>The player window: 1024 x 768 until SetResolution changes it.</summary>
    public static class Screen
    {
        /// <summary>
        /// A fixed list of six modes in this stub, where Unity lists the modes the display
        /// supports.
        /// </summary>
        static readonly Resolution[] modes =
        {
            Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1280, 800), Mode(1280, 1024), Mode(1920, 1080),
        };

        static Resolution Mode(int width, int height)
        {
            Resolution r = new Resolution();
            r.width = width;
            r.height = height;
            r.refreshRate = 60;
            return r;
        }

        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;

        public static Resolution[] resolutions
        {
            get { return (Resolution[])modes.Clone(); }
        }

        public static Resolution currentResolution
        {
            get
            {
                return Mode(width, height);
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen, 0);
        }

        /// <summary>
        /// This stub ignores preferredRefreshRate, while Unity uses it to pick the refresh rate in
        /// full screen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}

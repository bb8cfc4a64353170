using UnityEngine;

namespace Player
{
    /// <summary>
    /// The levels of the build with their setups: each creates the level's GameObjects with the game's
    /// own components and sets the fields the Unity inspector would have set. No geometry and no art:
    /// a texture is a blank placeholder.
    /// </summary>
    public static class Levels
    {
        public const int Splash = 0;
        public const int MainMenu = 1;
        /// <summary>The adventure levels are scene indices 2 to 15 ("Level1" to "Level14").</summary>
        public const int FirstAdventureLevel = 2;
        public const int LastAdventureLevel = 15;
        public const int MenuLoader = 16;
        public const int Level1Movie = 17;
        public const int LevelIntroText = 18;
        public const int ResultsScreen = 19;
        public const int VRLoadingScreen = 20;
        public const int EdLoader = 21;
        public const int Ed = 22;
        public const int LevelEndMovie = 23;
        public const int DemoEndMovie = 24;
        /// <summary>The VR mission scenes follow, in the order of their data assets.</summary>
        public const int FirstVRMission = 25;

        public static void Register()
        {
            Engine.RegisterLevel(Splash, "Splash", SetupSplash);
            MenuLevels.Register();
            AdventureLevels.Register();
            EditorLevels.Register();
            VRLevels.Register();
        }

        /// <summary>A blank placeholder texture standing for a piece of art.</summary>
        public static Texture2D Art(string name, int width = 256, int height = 256)
        {
            Texture2D texture = new Texture2D(width, height);
            texture.name = name;
            return texture;
        }

        static void SetupSplash()
        {
            Camera();
            SplashMenu splash = new GameObject("SplashMenu").AddComponent<SplashMenu>();
            splash.AutoTransitionTime = 3.0f;
            splash.SkipDelay = 0.5f;
            splash.FadeInTime = 1.0f;
            splash.FadeOutTime = 1.0f;
            splash.Logo = Art("Logo", 512, 256);
            splash.LogoGerman = Art("LogoGerman", 512, 256);
        }

        /// <summary>A blank placeholder sound of the given length.</summary>
        public static AudioClip Clip(string name, float length = 0.0f)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = length;
            return clip;
        }

        /// <summary>A Sound on its own object, silent until played: a looping music track, or a sound with a list of one blank clip.</summary>
        public static Sound Sound(string name, Transform parent = null, float length = 0.0f, bool music = false)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            Sound sound = go.AddComponent<Sound>();
            sound.AudioSource = go.audio;
            sound.AudioSource.playOnAwake = false;
            sound.AudioSource.clip = Clip(name, length);
            sound.AudioSource.loop = music;
            sound.isMusic = music;
            sound.ignoreDistance = true;
            sound.ClipList = new ClipList();
            sound.ClipList.name = name;
            sound.ClipList.Clips = new[] { sound.AudioSource.clip };
            return sound;
        }

        /// <summary>The scene's main camera.</summary>
        public static Camera Camera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.AddComponent<AudioListener>();
            return go.AddComponent<Camera>();
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Application, plain and working; see README.
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        German,
        Unknown,
    }

    /// <summary>The running player: levels, quitting, the data folder, the system language.</summary>
    public static class Application
    {
        internal static bool editor;
        internal static bool playing;
        internal static int loadedLevelValue = -1;
        internal static string loadedLevelNameValue = string.Empty;
        internal static string persistentDataPathValue;

        public static bool isEditor
        {
            get { return editor; }
        }

        public static bool isPlaying
        {
            get { return playing; }
        }

        public static int loadedLevel
        {
            get { return loadedLevelValue; }
        }

        public static string loadedLevelName
        {
            get { return loadedLevelNameValue; }
        }

        public static string persistentDataPath
        {
            get
            {
                if (persistentDataPathValue == null)
                {
                    // With no folder set by Engine.Initialize, this stub uses a folder named data
                    // under the current directory and creates it; Unity's persistentDataPath is a
                    // per-user folder.
                    persistentDataPathValue = System.IO.Path.GetFullPath("data");
                    System.IO.Directory.CreateDirectory(persistentDataPathValue);
                }
                return persistentDataPathValue;
            }
        }

        /// <summary>
        /// In this stub it is the same folder as persistentDataPath, unlike Unity, where dataPath
        /// is the game's own data folder.
        /// </summary>
        public static string dataPath
        {
            get { return persistentDataPath; }
        }

        /// <summary>German where LANG (or LC_ALL) names German, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang))
                {
                    lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                }
                if (lang.StartsWith("de", StringComparison.OrdinalIgnoreCase))
                {
                    return SystemLanguage.German;
                }
                return lang.StartsWith("en", StringComparison.OrdinalIgnoreCase) || lang.Length == 0 || lang == "C" || lang.StartsWith("C.", StringComparison.Ordinal) || lang == "POSIX" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLevel(index);
        }

        public static void LoadLevel(string name)
        {
            int index = Engine.LevelIndex(name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLevel(index);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Engine.RequestLevel(index);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.RequestLevel(Engine.LevelIndex(name));
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): WWW, plain and working for local files (file:// and plain paths); there is no network; see README.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads a URL: a local file is read at once; any other scheme fails with "Network access is not available".</summary>
    public class WWW : IEngineWait
    {
        readonly byte[] data = new byte[0];
        readonly string clipName;
        AudioClip clip;

        public WWW(string url)
        {
            string path = LocalPath(url ?? string.Empty);
            if (path == null)
            {
                error = "Network access is not available";
            }
            else if (!File.Exists(path))
            {
                error = "Couldn't open file " + path;
            }
            else
            {
                data = File.ReadAllBytes(path);
                clipName = Path.GetFileNameWithoutExtension(path);
            }
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public byte[] bytes { get { return data; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

        /// <summary>A placeholder clip (length 0) named after the file; null when the load failed.</summary>
        public AudioClip audioClip
        {
            get
            {
                if (error == null && clip == null)
                {
                    clip = new AudioClip();
                    clip.name = clipName;
                }
                return clip;
            }
        }

        bool IEngineWait.IsDone { get { return true; } }

        /// <summary>The file a file:// URL or a plain path names; null for any other scheme.</summary>
        static string LocalPath(string url)
        {
            string path = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(url.Substring(7));
                if (path.Length > 2 && path[0] == '/' && path[2] == ':' && char.IsLetter(path[1]))
                {
                    path = path.Substring(1);
                }
            }
            else if (url.Contains("://"))
            {
                return null;
            }
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }
    }
}

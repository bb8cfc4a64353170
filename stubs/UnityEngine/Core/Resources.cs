// Stand-in for the Unity engine (UnityEngine): Resources, plain and working; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Loads what the host registered under a path (prefabs and data assets).</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Engine.LoadResource(path);
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Every asset of the type in the folder and its subfolders.</summary>
        public static Object[] LoadAll(string path, Type type)
        {
            List<Object> found = new List<Object>();
            // A path naming one asset finds nothing here; Unity's LoadAll returns that asset.
            string prefix = path.TrimEnd('/') + "/";
            foreach (string assetPath in Engine.ResourcePaths())
            {
                if (assetPath.StartsWith(prefix, StringComparison.Ordinal))
                {
                    Object asset = Load(assetPath, type);
                    if (asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            return found.ToArray();
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            return Load(assetPath, type);
        }
    }
}

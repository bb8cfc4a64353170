// Stand-in for the Unity engine (UnityEngine): ScriptableObject, plain and working; see README.
using System;

namespace UnityEngine
{
    /// <summary>A data asset. Created with new or CreateInstance; never part of a scene.</summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            // No Awake or OnEnable runs.
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}

using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Small helpers used all over the game.
/// </summary>
public static class Utility
{
    /// <summary>
    /// Formats a run time the way the menus and the results show it: minutes, seconds and hundredths (m:ss.ff).
    /// </summary>
    public static string FormatTime(TimeSpan time)
    {
        return string.Format("{0}:{1:00}.{2:00}", (int)time.TotalMinutes, time.Seconds, time.Milliseconds / 10);
    }

    /// <summary>
    /// Makes sure the scene has one object with the component T: creates it when there is none,
    /// reports an error when there are more. Returns the instance.
    /// </summary>
    public static T EnsureOneInstance<T>() where T : Component
    {
        Object[] instances = Object.FindObjectsOfType(typeof(T));
        if (instances.Length == 0)
        {
            return CreateComponent<T>(typeof(T).Name);
        }
        if (instances.Length > 1)
        {
            Debug.LogError("There are " + instances.Length + " instances of " + typeof(T).Name + " in the scene, there should be one.");
        }
        return (T)instances[0];
    }

    /// <summary>
    /// Creates a new GameObject with the given name that has the component T, and returns the component.
    /// </summary>
    public static T CreateComponent<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Creates a new GameObject with the given name and parent that has the component T, and returns the component.
    /// </summary>
    public static T CreateComponent<T>(string name, Transform parent) where T : Component
    {
        T component = CreateComponent<T>(name);
        component.transform.parent = parent;
        return component;
    }
}

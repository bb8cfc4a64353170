/*
 * Returns a Unity object from a serialized list of named links, picked either by a float index
 * rounded to the nearest entry or by an exact name match.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class AnimationLinker
{
    [Serializable]
    public class AnimationLinkerData
    {
        public String Name;
        public UnityEngine.Object Data;
    }

    public List<AnimationLinkerData> Links;

    private string findName;

    public UnityEngine.Object GetObject(float index)
    {
        // Adds 0.5 and then truncates, so an index of 1.4 gives entry 1 and 1.6 gives entry 2.
        var intIndex = (int)(index + 0.5f);

        return Links[intIndex].Data;
    }

    public UnityEngine.Object GetObject(string objectName)
    {
        findName = objectName;
        var data = Links.Find(MatchingObject);
        return data.Data;
    }

    private bool MatchingObject(AnimationLinkerData data)
    {
        return findName == data.Name;
    }
}

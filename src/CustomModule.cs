using System;

/// <summary>
/// A part a mission with custom parts hands out: the module name and how many of it.
/// </summary>
[Serializable]
public class CustomModule
{
    public string Name;
    public int Count;
}

using System;

/// <summary>
/// A width and height for the GUI data assets.
/// </summary>
[Serializable]
public class UnitySize
{
    public float Width;
    public float Height;
}

using UnityEngine;

/// <summary>
/// Value type holding a width and a height, taken from a Rect.
/// </summary>
public struct Size
{
    public float Width;
    public float Height;

    public Size(float width, float height)
    {
        Width = width;
        Height = height;
    }

    public static implicit operator Size(Rect source)
    {
        return new Size(source.width, source.height);
    }
}

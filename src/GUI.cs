/*
 * Serializable setup records let screen layouts be edited in the Inspector, with each position
 * stored once per supported aspect ratio. GUISkinStyle turns a skin and a style name into a
 * GUIStyle. AspectRatioPosition returns the rectangle for the ratio that EvtWidgetManager
 * detected.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIBaseSetup
{
        public AspectRatioPosition Position;
        public GUIContent Content;
        public GUISkinStyle Style;
}

[Serializable]
public class GUIButtonSetup
{
    public AspectRatioPosition Position;
    public GUIContent Content;
    public GUISkinStyle EnabledStyle;
    public GUISkinStyle DisabledStyle;
}

[Serializable]
public class GUISliderSetup
{
    public AspectRatioPosition Position;
    public GUISkinStyle ThumbStyle;
    public GUISkinStyle SliderStyle;

    public bool Horizontal = true;
    public float Size = 0.0f;
    public float Start = 0.0f;
    public float End = 0.0f;
    public float Value = 0.0f;
    public int Id = 0;
}

[Serializable]
public class GUIDiscreteSliderSetup
{
    public AspectRatioPosition Position;
    public GUISkinStyle ThumbStyle;
    public GUISkinStyle SliderStyle;
    
    public bool Horizontal = true;
    public int Size = 1;
    public int Start = 0;
    public int End = 5;
    public int Value = 0;
    public int Id = 0;
}

[Serializable]
public class GUIWindowSetup
{
    public AspectRatioPosition Position;
    public GUIContent Content;
    public GUISkinStyle Style;
    public bool Movable;
}

[Serializable]
public class GUIScrollViewSetup
{
    public AspectRatioPosition Position;
    public bool AlwaysHorizontal;
    public bool AlwaysVertical;
    public bool AutoResize;
    public AspectRatioPosition ContentPosition;
    public GUISkinStyle VerticalScrollbarStyle;
    public GUISkinStyle HorizontalScrollbarStyle;
}


[Serializable]
public class GUISkinStyle
{
    public GUISkin Skin;
    public String Style = "button";
    
    /// <summary>
    /// Resolved on every access, so with no Skin set the result depends on whichever GUI.skin is
    /// active at that moment.
    /// </summary>
    public GUIStyle GUIStyle
    {
        get
        {
            return Skin == null ? GUI.skin.GetStyle(Style) : Skin.GetStyle(Style);
        }
    }

    /// <summary>
    /// Lets a GUISkinStyle be passed wherever a GUIStyle is expected; a null argument throws
    /// NullReferenceException when GUIStyle is read.
    /// </summary>
    public static implicit operator UnityEngine.GUIStyle(GUISkinStyle skinStyle)
    {
        return skinStyle.GUIStyle;
    }
}

[Serializable]
public class AspectRatioPosition
{
    public Rect Position_4_3;
    public Rect Position_16_10;
    public Rect Position_16_9;
    
    // fetches the position suitable for the AspectRatio
    internal Rect GetPosition(AspectRatio CurrentAspectRatio)
    {
        // Any value other than A16_10 or A16_9 uses the 4:3 rectangle, matching the fallback in
        // EvtWidgetManager.
        switch(CurrentAspectRatio)
        {
        case AspectRatio.A16_10:
            return Position_16_10;
        case AspectRatio.A16_9:
            return Position_16_9;
        default:
            return Position_4_3;
        }
    }

    internal void SetPosition(Rect rect, AspectRatio CurrentAspectRatio)
    {
        // Uses the same mapping as GetPosition, so a rectangle stored for an unrecognized ratio
        // goes into Position_4_3 and is read back from there.
        switch(CurrentAspectRatio)
        {
        case AspectRatio.A16_10:
            Position_16_10 = rect;
            break;
        case AspectRatio.A16_9:
            Position_16_9 = rect;
            break;
        default:
            Position_4_3 = rect;
            break;
        }
    }
}

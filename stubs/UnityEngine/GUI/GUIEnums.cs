// Stand-in for the Unity engine (UnityEngine): the GUI enums TextAnchor, ImagePosition and FontStyle, plain and working; see README.
namespace UnityEngine
{
    /// <summary>Where text and image sit in a control.</summary>
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    /// <summary>How image and text of a GUIContent are placed together.</summary>
    public enum ImagePosition
    {
        ImageLeft = 0,
        ImageAbove = 1,
        ImageOnly = 2,
        TextOnly = 3,
    }

    /// <summary>Font style of a GUIStyle.</summary>
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }
}

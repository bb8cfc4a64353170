/*
 * Groups a tooltip window's size with the styles for its window, heading and text.
 */
using UnityEngine;

[System.Serializable]
public class TooltipSettings
{
    public int WindowWidth;
    public int WindowHeight;

    public GUIStyle WindowStyle;
    public GUIStyle HeadingStyle;
    public GUIStyle TextStyle;
}

/*
 * Extends the base label setup with disabled and overlay styles, and holds each level's preview,
 * name and description with placeholder defaults.
 */
using System;

[Serializable]
public class GUILevelItemSetup : GUIBaseSetup
{
    public GUISkinStyle DisabledStyle;
    public GUISkinStyle OverlayStyle;
}

[Serializable]
public class GUILevelInfo
{
    public             UnityEngine.Texture2D     Preview;
    public             string                    Name        = "Chapter X";
    public             string                    Description = "This is the same test as is displayed in the level intro.";
}

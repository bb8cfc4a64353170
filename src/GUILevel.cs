/*
 * Serializable layout data for a level detail panel: positions and styles for its labels, preview,
 * timer checkbox and play button, plus medal textures and spacing values.
 */
using System;
using UnityEngine;

[Serializable]
public class GUILevelSetup
{
    /// <summary>
    /// Panel bounds, stored as one rectangle per aspect ratio like the other positions.
    /// </summary>
    public AspectRatioPosition  Rect;
    public GUIBaseSetup         NameLabel;
    public GUIBaseSetup         DescriptionLabel;
    public GUIBaseSetup         PreviewImage;
    public GUIBaseSetup         PartsLabel;
    public GUIBaseSetup         TimeLabelText;
    public GUIBaseSetup         TimeLabelNumbers;
    public GUIMedals            Medals;
    public GUIBaseSetup         TimerCheckbox;
    public GUIButtonSetup       PlayButton;
}

[Serializable]
public class GUIMedals
{
    public Texture GoldMedal;
    public Texture SilverMedal;
    public float RowOffset;
    public float GoldSilverPaddingX;
    public float GoldSilverPaddingY;
    public float AwardedPaddingX;
    public float AwardedPaddingY;
}

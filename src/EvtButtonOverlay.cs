using UnityEngine;

/// <summary>
/// A toggle shown as a button tile (a level in the level select) with an overlay drawn on top of it.
/// ButtonEnabled only picks the look; the tile can be selected either way.
/// </summary>
public class EvtButtonOverlay : EvtToggle
{
    /// <summary>
    /// True to draw with EnabledStyle, false to draw with DisabledStyle.
    /// </summary>
    public bool ButtonEnabled = true;

    /// <summary>
    /// The style used while ButtonEnabled is true.
    /// </summary>
    public GUIStyle EnabledStyle;

    /// <summary>
    /// The style used while ButtonEnabled is false.
    /// </summary>
    public GUIStyle DisabledStyle;

    /// <summary>
    /// The style drawn over the tile.
    /// </summary>
    public GUIStyle OverlayStyle;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        DrawToggle(ButtonEnabled ? EnabledStyle : DisabledStyle);
        GUI.Label(position, GUIContent.none, OverlayStyle);
    }
}

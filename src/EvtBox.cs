using UnityEngine;

/// <summary>
/// A box widget, used for frames and backgrounds.
/// </summary>
public class EvtBox : BaseWidget
{
    /// <summary>
    /// The content to show.
    /// </summary>
    public GUIContent content = new GUIContent();

    /// <summary>
    /// The style to draw with. If this is null, the box style of the current skin is used.
    /// </summary>
    public GUIStyle style;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        GUI.Box(position, content, style ?? GUI.skin.box);
    }
}

using UnityEngine;

/// <summary>
/// A label widget: text and/or image drawn with a style.
/// </summary>
public class EvtLabel : BaseWidget
{
    /// <summary>
    /// The content to show.
    /// </summary>
    public GUIContent content = new GUIContent();

    /// <summary>
    /// The style to draw with. If this is null, the label style of the current skin is used.
    /// </summary>
    public GUIStyle style;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        GUI.Label(position, content, style ?? GUI.skin.label);
    }
}

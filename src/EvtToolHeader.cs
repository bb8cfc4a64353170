using UnityEngine;

/// <summary>
/// A header widget.
/// </summary>
public class EvtToolHeader : BaseWidget
{
    /// <summary>
    /// The title for the header
    /// </summary>
    public GUIContent content;

    /// <summary>
    /// Constructor
    /// </summary>
    public EvtToolHeader()
    {
        content = new GUIContent("Header");
    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        // Draws with the skin's "header" style across the whole widget rect.
        GUI.Label(position, content, "header");
    }
}

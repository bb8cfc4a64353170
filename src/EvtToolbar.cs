using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A toolbar widget
/// </summary>
public class EvtToolbar : BaseWidget
{
    /// <summary>
    /// Event used to notify users that the selected index has changed.
    /// </summary>
    public event ToolbarEvent SelectedIndexChanged;

    /// <summary>
    /// Contents used to create the toolbar.
    /// </summary>
    public List<GUIContent> contents = new List<GUIContent>();

    /// <summary>
    /// The style to apply to the toolbar. If this is null, this widget uses the GUI default.
    /// </summary>
    public GUIStyle style = null;

    /// <summary>
    /// The selected index.
    /// </summary>
    public int selectedIndex = 0;

    /// <summary>
    /// Constructor
    /// </summary>
    public EvtToolbar()
    {
    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        // The list is copied every pass, so edits to contents show on the next draw.
        GUIContent[] conts = contents.ToArray();
        int selected = Toolbar(conts);

        // Fires only when the user's click changes the index. The field still holds the old index
        // during the handler. Assigning selectedIndex directly raises no event.
        if (selected != selectedIndex)
        {
            //send an event
            SendEvent(SelectedIndexChanged, selected);
        }
        selectedIndex = selected;
    }

    /// <summary>
    /// Draws the toolbar widget.
    /// </summary>
    /// <param name="contents">Contents to use.</param>
    /// <returns></returns>
    private int Toolbar(GUIContent[] contents)
    {
        // A null style uses the skin's default toolbar style.
        if (style == null)
        {
            return GUI.Toolbar(position, selectedIndex, contents);
        }
        else
        {
            return GUI.Toolbar(position, selectedIndex, contents, style);
        }
    }

    /// <summary>
    /// Sends an event
    /// </summary>
    /// <param name="e">Event to send.</param>
    /// <param name="selected">Value to sen with the event.</param>
    private void SendEvent(ToolbarEvent e, int selected)
    {
        if (e != null)
            e(this, selected);
    }
}

using UnityEngine;

/// <summary>
/// A ship builder button (toolbar or module button) that can show a selection highlight over
/// itself, e.g. to point the player at it in a tutorial.
/// </summary>
public class EvtSelectableToolItem : EvtButton
{
    /// <summary>
    /// True to draw the selection highlight.
    /// </summary>
    public bool SelectionVisible;

    /// <summary>
    /// The style of the selection highlight. If this is null, the box style of the current skin is used.
    /// </summary>
    public GUIStyle SelectionStyle;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        base.UpdateGUI();

        if (SelectionVisible)
        {
            GUI.Box(position, GUIContent.none, SelectionStyle ?? GUI.skin.box);
        }
    }
}

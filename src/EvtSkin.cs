using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A container that draws its widgets with a skin of its own.
/// </summary>
public class EvtSkin : BaseWidget
{
    /// <summary>
    /// The skin to draw the widgets with. If this is null, Unity's default skin is used.
    /// </summary>
    public GUISkin skin;

    /// <summary>
    /// List of widgets drawn with the skin.
    /// </summary>
    private List<IEvtWidget> widgets = new List<IEvtWidget>();

    /// <summary>
    /// Adds a widget
    /// </summary>
    public void AddWidget(IEvtWidget widget)
    {
        widgets.Add(widget);
    }

    /// <summary>
    /// Update the widgets.
    /// </summary>
    public override void Update()
    {
        foreach (IEvtWidget widget in new List<IEvtWidget>(widgets))
        {
            if (widget.enabled)
            {
                widget.Update();
            }
        }
    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        GUISkin oldSkin = GUI.skin;
        GUI.skin = skin;

        //copy the list of widgets incase some where added or removed while processing the code
        foreach (IEvtWidget widget in new List<IEvtWidget>(widgets))
        {
            if (widget.enabled)
            {
                widget.UpdateGUI();
            }
        }

        GUI.skin = oldSkin;
    }
}

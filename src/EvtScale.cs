using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The root widget of the EvtWidgetManager. Its widgets are laid out on a virtual screen of
/// EvtWidgetManager.Width x EvtWidgetManager.Height, which it scales to the real screen.
/// The scale stays set for the rest of the OnGUI call, so the tooltip window shown after the
/// widgets (TimedTooltip) is scaled the same.
/// </summary>
public class EvtScale : BaseWidget
{
    /// <summary>
    /// List of widgets on the virtual screen.
    /// </summary>
    private List<IEvtWidget> widgets = new List<IEvtWidget>();

    /// <summary>
    /// Adds a widget
    /// </summary>
    public void Add(IEvtWidget widget)
    {
        widgets.Add(widget);
    }

    /// <summary>
    /// Removes a widget
    /// </summary>
    public void Remove(IEvtWidget widget)
    {
        widgets.Remove(widget);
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
        GUI.matrix = Matrix4x4.Scale(new Vector3(
            Screen.width / EvtWidgetManager.Width,
            Screen.height / EvtWidgetManager.Height,
            1));

        //copy the list of widgets incase some where added or removed while processing the code
        foreach (IEvtWidget widget in new List<IEvtWidget>(widgets))
        {
            if (widget.enabled)
            {
                widget.UpdateGUI();
            }
        }

        TimedTooltip.TopLevelDrawn();
    }
}

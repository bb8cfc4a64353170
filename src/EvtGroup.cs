using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group widget: its widgets are placed relative to its position and clipped to it.
/// </summary>
public class EvtGroup : BaseWidget
{
    /// <summary>
    /// List of widgets in this group.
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
        GUI.BeginGroup(position);

        //copy the list of widgets incase some where added or removed while processing the code
        foreach (IEvtWidget widget in new List<IEvtWidget>(widgets))
        {
            if (widget.enabled)
            {
                widget.UpdateGUI();
            }
        }

        GUI.EndGroup();
    }
}

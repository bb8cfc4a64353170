using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A container that centres its widgets, as one block, inside its position.
/// The widgets keep their layout relative to each other.
/// </summary>
public class EvtCenterWidgets : BaseWidget
{
    /// <summary>
    /// List of widgets to centre.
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
        //copy the list of widgets incase some where added or removed while processing the code
        List<IEvtWidget> tempWidgets = widgets.FindAll(w => w.enabled);
        if (tempWidgets.Count == 0)
        {
            return;
        }

        //the block taken by the widgets
        Rect bounds = tempWidgets[0].position;
        foreach (IEvtWidget widget in tempWidgets)
        {
            bounds = Rect.MinMaxRect(
                Mathf.Min(bounds.xMin, widget.position.xMin), Mathf.Min(bounds.yMin, widget.position.yMin),
                Mathf.Max(bounds.xMax, widget.position.xMax), Mathf.Max(bounds.yMax, widget.position.yMax));
        }

        //a group whose origin moves the block to the centre
        float x = position.x + (position.width - bounds.width) / 2 - bounds.x;
        float y = position.y + (position.height - bounds.height) / 2 - bounds.y;
        GUI.BeginGroup(new Rect(x, y, bounds.xMax, bounds.yMax));
        foreach (IEvtWidget widget in tempWidgets)
        {
            widget.UpdateGUI();
        }
        GUI.EndGroup();
    }
}

using UnityEngine;

/// <summary>
/// Draws one widget tinted with a colour (GUI.color), e.g. to fade it in or out.
/// </summary>
public class EvtColor : BaseWidget
{
    /// <summary>
    /// The colour to draw the widget with.
    /// </summary>
    public Color color = Color.white;

    /// <summary>
    /// The widget drawn with the colour.
    /// </summary>
    private IEvtWidget widget;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="widget">The widget to draw with the colour.</param>
    public EvtColor(IEvtWidget widget)
    {
        this.widget = widget;
    }

    /// <summary>
    /// Update the widget.
    /// </summary>
    public override void Update()
    {
        if (widget.enabled)
        {
            widget.Update();
        }
    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        if (!widget.enabled)
        {
            return;
        }

        Color originalGUIColor = GUI.color;
        GUI.color = color;
        widget.UpdateGUI();
        GUI.color = originalGUIColor;
    }
}

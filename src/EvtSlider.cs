using UnityEngine;

/// <summary>
/// A slider widget for a float value. Sends ValueChanged when the user moves it.
/// </summary>
public class EvtSlider : BaseWidget
{
    /// <summary>
    /// Event sent when the user changes the value.
    /// </summary>
    public event PropertyChangeEvent<float> ValueChanged;

    /// <summary>
    /// The value of the slider.
    /// </summary>
    public float value;

    /// <summary>
    /// The value at the start (left or top) of the slider.
    /// </summary>
    public float start;

    /// <summary>
    /// The value at the end (right or bottom) of the slider.
    /// </summary>
    public float end;

    /// <summary>
    /// The size of the thumb in values: the slider reaches up to end - size.
    /// </summary>
    public float size;

    /// <summary>
    /// Control ID of the slider.
    /// </summary>
    public int id;

    /// <summary>
    /// True for a horizontal slider, false for a vertical one.
    /// </summary>
    public bool isHorizontal = true;

    /// <summary>
    /// The style of the slider's track.
    /// </summary>
    public GUIStyle slider;

    /// <summary>
    /// The style of the slider's thumb.
    /// </summary>
    public GUIStyle thumb;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        float newValue = isHorizontal
            ? GUI.HorizontalSlider(position, value, start, end - size, slider, thumb)
            : GUI.VerticalSlider(position, value, start, end - size, slider, thumb);

        if (newValue != value)
        {
            value = newValue;
            if (allowEvents && ValueChanged != null)
            {
                ValueChanged(this, value);
            }
        }
    }
}

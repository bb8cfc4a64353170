using UnityEngine;

/// <summary>
/// A slider widget that steps through whole numbers (a list index, a quality level).
/// Sends ValueChanged when the user moves it to another number.
/// </summary>
public class EvtDiscreteSlider : BaseWidget
{
    /// <summary>
    /// Event sent when the user changes the value.
    /// </summary>
    public event PropertyChangeEvent<int> ValueChanged;

    /// <summary>
    /// The value of the slider.
    /// </summary>
    public int value;

    /// <summary>
    /// The value at the start (left or top) of the slider.
    /// </summary>
    public int start;

    /// <summary>
    /// The value at the end (right or bottom) of the slider.
    /// </summary>
    public int end;

    /// <summary>
    /// The size of the thumb in values: the slider reaches up to end - size, so a list of
    /// n items is start 0, end n, size 1.
    /// </summary>
    public int size;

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

        int rounded = Mathf.RoundToInt(newValue);
        if (rounded != value)
        {
            value = rounded;
            if (allowEvents && ValueChanged != null)
            {
                ValueChanged(this, value);
            }
        }
    }
}

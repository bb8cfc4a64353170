using UnityEngine;

/// <summary>
/// Toggle event
/// </summary>
public delegate void ToggleEvent(IEvtWidget sender, bool value);

/// <summary>
/// A toggle widget: a check box, or a selectable list item. Sends ValueChanged when the user clicks it,
/// or DoubleClick instead when the click is a double click and DoubleClick has listeners.
/// </summary>
public class EvtToggle : BaseWidget
{
    /// <summary>
    /// Event sent when the user changes the value.
    /// </summary>
    public event ToggleEvent ValueChanged;

    /// <summary>
    /// Event sent when the user double clicks the toggle.
    /// </summary>
    public event ButtonEvent DoubleClick;

    /// <summary>
    /// The content to show.
    /// </summary>
    public GUIContent content = new GUIContent();

    /// <summary>
    /// The style to draw with. If this is null, the toggle style of the current skin is used.
    /// </summary>
    public GUIStyle style;

    /// <summary>
    /// The value of the toggle.
    /// </summary>
    public bool toggleValue;

    /// <summary>
    /// False to show the toggle disabled: the user cannot change it.
    /// </summary>
    public bool toggleEnabled = true;

    /// <summary>
    /// Sound played when the user checks the toggle. May be null.
    /// </summary>
    public Sound CheckSound;

    /// <summary>
    /// Sound played when the user unchecks the toggle. May be null.
    /// </summary>
    public Sound UnCheckSound;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        DrawToggle(style ?? GUI.skin.toggle);
    }

    /// <summary>
    /// Draws the toggle with the given style and handles a change made by the user.
    /// </summary>
    protected void DrawToggle(GUIStyle toggleStyle)
    {
        // The outer GUI.enabled is combined in, so a disabled parent also disables the toggle. It
        // is restored afterwards.
        bool guiEnabled = GUI.enabled;
        GUI.enabled = guiEnabled && toggleEnabled;
        bool value = GUI.Toggle(position, toggleValue, content, toggleStyle);
        GUI.enabled = guiEnabled;

        // Nothing happens unless the user changed the value this frame.
        if (value == toggleValue)
        {
            return;
        }
        // The value and the sound change even when allowEvents is false. Only the events are
        // suppressed.
        toggleValue = value;

        Sound sound = value ? CheckSound : UnCheckSound;
        if (sound != null)
        {
            sound.Play();
        }

        if (!allowEvents)
        {
            return;
        }
        // A double click sends DoubleClick instead of ValueChanged, though toggleValue has already
        // flipped.
        if (Event.current.clickCount == 2 && DoubleClick != null)
        {
            DoubleClick(this);
        }
        else if (ValueChanged != null)
        {
            ValueChanged(this, value);
        }
    }
}

using UnityEngine;

/// <summary>
/// A button event
/// </summary>
public delegate void ButtonEvent(IEvtWidget sender);

/// <summary>
/// A push button widget. Sends Pressed when the user clicks it while it is enabled.
/// </summary>
public class EvtButton : BaseWidget
{
    /// <summary>
    /// Event sent when the button is pressed.
    /// </summary>
    public event ButtonEvent Pressed;

    /// <summary>
    /// The content to show.
    /// </summary>
    public GUIContent content = new GUIContent();

    /// <summary>
    /// The style used while the button is enabled. If this is null, the button style of the current skin is used.
    /// </summary>
    public GUIStyle enabledStyle;

    /// <summary>
    /// The style used while the button is disabled. If this is null, the button style of the current skin is used.
    /// </summary>
    public GUIStyle disabledStyle;

    /// <summary>
    /// False to show the button disabled: it is drawn with the disabled style and does not respond.
    /// </summary>
    public bool buttonEnabled = true;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        // When enabled, a click is reported only if allowEvents is set and Pressed has listeners.
        if (buttonEnabled)
        {
            if (GUI.Button(position, content, enabledStyle ?? GUI.skin.button) && allowEvents && Pressed != null)
            {
                Pressed(this);
            }
            return;
        }

        // The disabled button is drawn with GUI.enabled off so clicks are ignored. The previous
        // GUI.enabled is restored so later widgets are not disabled too.
        bool guiEnabled = GUI.enabled;
        GUI.enabled = false;
        GUI.Button(position, content, disabledStyle ?? GUI.skin.button);
        GUI.enabled = guiEnabled;
    }
}

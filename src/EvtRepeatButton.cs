using UnityEngine;

/// <summary>
/// A button that keeps sending events while it is held down: Pressed when the press starts,
/// Repeat on each following frame it is still held, Released when the mouse button is let go.
/// </summary>
public class EvtRepeatButton : BaseWidget
{
    /// <summary>
    /// Event sent when the button is pressed.
    /// </summary>
    public event ButtonEvent Pressed;

    /// <summary>
    /// Event sent on every frame after the first that the button is held down.
    /// </summary>
    public event ButtonEvent Repeat;

    /// <summary>
    /// Event sent when the button is let go after a press.
    /// </summary>
    public event ButtonEvent Released;

    /// <summary>
    /// The content to show.
    /// </summary>
    public GUIContent content = new GUIContent();

    /// <summary>
    /// False to show the button disabled: it does not respond.
    /// </summary>
    public bool Enabled = true;

    private bool held;//true from the press until the mouse button is released
    private int lastFrame = -1;//the frame that sent the last Pressed or Repeat, so each frame sends one

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        bool guiEnabled = GUI.enabled;
        GUI.enabled = guiEnabled && Enabled;
        bool down = GUI.RepeatButton(position, content);
        GUI.enabled = guiEnabled;

        if (down && lastFrame != Time.frameCount)
        {
            lastFrame = Time.frameCount;
            SendEvent(held ? Repeat : Pressed);
            held = true;
        }
    }

    /// <summary>
    /// Sends Released once the mouse button that pressed this button is up.
    /// </summary>
    public override void Update()
    {
        if (held && !Input.GetMouseButton(0))
        {
            held = false;
            SendEvent(Released);
        }
    }

    private void SendEvent(ButtonEvent e)
    {
        if (allowEvents && e != null)
        {
            e(this);
        }
    }
}

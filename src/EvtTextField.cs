using UnityEngine;

/// <summary>
/// A single line text field widget. Sends TextChanged when the user edits the text.
/// </summary>
public class EvtTextField : BaseWidget
{
    /// <summary>
    /// Event sent when the user changes the text.
    /// </summary>
    public event PropertyChangeEvent<string> TextChanged;

    /// <summary>
    /// The text in the field.
    /// </summary>
    public string text = string.Empty;

    /// <summary>
    /// The most characters the user can enter, -1 for no limit.
    /// </summary>
    public int maxLength = -1;

    /// <summary>
    /// True to ignore the user's edits.
    /// </summary>
    public bool readOnly;

    /// <summary>
    /// Name given to the field with GUI.SetNextControlName, for GUI.FocusControl. May be null.
    /// </summary>
    public string controlName;

    /// <summary>
    /// The style to draw with. If this is null, the text field style of the current skin is used.
    /// </summary>
    public GUIStyle style;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        if (controlName != null)
        {
            GUI.SetNextControlName(controlName);
        }
        string newText = GUI.TextField(position, text, maxLength, style ?? GUI.skin.textField);

        if (!readOnly && newText != text)
        {
            text = newText;
            if (allowEvents && TextChanged != null)
            {
                TextChanged(this, text);
            }
        }
    }
}

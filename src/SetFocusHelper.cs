using UnityEngine;

/// <summary>
/// An invisible widget that gives the keyboard focus to a named control. Add it after the control.
/// </summary>
public class SetFocusHelper : BaseWidget
{
    /// <summary>
    /// The name of the control to focus (see GUI.SetNextControlName).
    /// </summary>
    public string TargetControl;

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        GUI.FocusControl(TargetControl);
    }
}

using UnityEngine;

/// <summary>
/// The container for all the gui setups used in the editor.
/// </summary>
public class EdGUI : ScriptableObject
{
    /// <summary>
    /// GUI setup for the exit button. It is serialized with the asset.
    /// </summary>
    public GUIBaseSetup exitButton;
}

/*
 * Holds inspector-serialized layout data for the ship builder's top panel, left panel, toolbox and
 * toolbar buttons; neither class has any logic.
 */
using UnityEngine;

/// <summary>
/// Marked serializable so this button group nests inside ShipBuilderGuiSetup's serialized fields.
/// </summary>
[System.Serializable]
public class SBGUIButtons
{
    public GuiLayoutData NewShipLayout;
    public GuiLayoutData SaveShipLayout;
    public GuiLayoutData SaveAsShipLayout;
    public GuiLayoutData ShipLabelLayout;
    public GuiLayoutData LoadShipLayout;
    public GuiLayoutData CloneShipLayout;
    public GuiLayoutData UndoShipLayout;
    public GuiLayoutData RedoShipLayout;
    public GuiLayoutData HelpShipLayout;
    public GuiLayoutData ExitShipLayout;
}

public class ShipBuilderGuiSetup : MonoBehaviour
{
    public GuiLayoutData TopPanelLayout;
    public GuiLayoutData LeftPanelLayout;
    public GuiLayoutData ToolBoxLayout;
    public SBGUIButtons ButtonLayout;
}

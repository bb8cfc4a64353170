using UnityEngine;

// Configuration data for the confirm dialog.
public class GUIData_ConfirmDialog : ScriptableObject
{
	/// <summary>
	/// Also used to shift buttons left by half this width so they centre on their slot.
	/// </summary>
	public int ButtonWidth;        // Width of each button (in pixels)
	public int ButtonHeight;       // Height of each button (in pixels)
	/// <summary>
	/// x and width set the horizontal slots (halves or thirds); y is the top edge of every button.
	/// </summary>
	public Rect ButtonArea;        // Area where the buttons are placed
	public GUIWindowSetup window;  // Data for the Window
	public GUIBaseSetup text;      // Data for the message above the buttons
	public GUISkinStyle buttonYes; // Style for buttons confirming (this must not have the same name as any other style in the skin)
	public GUISkinStyle buttonNo;  // Style for the button denying (same applies)
	public GUISkinStyle buttonCancel;	// Style for the button "cancelling"
}

using UnityEngine;

public class GUIData_MessageDialog : ScriptableObject
{
    public GUISkin SkinToUse;        // The skin to use to draw this
    public int Width;                // The width (in pixels) of the window
    /// <summary>
    /// Width and Height size the window; Text and the buttons are placed inside it.
    /// </summary>
    public int Height;               // Desired height in pixels
    public Rect Text;                // The text field for messages
    public int ButtonWidth;          // Which width are the OK buttons?
    public int ButtonHeight;         // Same for their height
    /// <summary>
    /// Measured up from the window's bottom edge, so buttons stay at the bottom when Height
    /// changes.
    /// </summary>
    public float ButtonBottomOffset; // Vertical offset to the bottom, for the OK buttons
	public GUISkinStyle OKButton;    // Style for the OK Button
	public GUISkinStyle Window;      // Style for the window
	public GUISkinStyle Label;       // Style for the label
}

using UnityEngine;

/// <summary>
/// Values come from the asset. The four Create/Copy tooltips are chosen by mode (new profile or
/// copy) and by whether the title is blank.
/// </summary>
public class GUIData_CreateProfile : ScriptableObject
{
	public GUISkin SkinToUse;        // The skin to use to draw this
	public int Width;                // The width (in pixels) of the window
	public int Height;               // Desired height in pixels
	public Rect Header;              // The header within the window
	public Rect TextField;           // The profile title text field within the window
	public Rect CreateButton;        // The create button within the window
	public Rect CancelButton;        // The cancel button within the window (this button will also have the cancel glyph pictured on it)
	/// <summary>
	/// Shown while the title is non-blank; CreateDisabledTooltip covers the blank case.
	/// </summary>
	public string CreateEnabledTooltip;         // Create button while doing a save-shipbuilder with a non-blank profile title
	public string CreateDisabledTooltip;        // Create button while doing a save shipbuilder with a blank profile title
	public string CopyEnabledTooltip;           // Create button while doing a copy-profile with a non-blank profile title
	public string CopyDisabledTooltip;          // Create button while doing a copy-profile with a blank profile title
	public string CancelCreateTooltip;          // Cancel button while creating a profile
	public string CancelCopyTooltip;            // Cancel button while copying a profile
	public string CopyProfile;                  // Text to display when copying a profile
	public string CreateProfile;                // Text to display when save-shipbuilder a profile
}

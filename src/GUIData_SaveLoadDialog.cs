using System;
using UnityEngine;

/// <summary>
/// Serializable so it can be nested inside the ScriptableObject below and edited as part of it.
/// </summary>
[System.Serializable]
public class GUIData_SLDSaveLoadLayout
{
	public GUIBaseSetup shipNameField;
	public GUIButtonSetup saveLoadButton;
	public GUIBaseSetup cancelButton;
	public GUIButtonSetup deleteButton;
}

public class GUIData_SaveLoadDialog : ScriptableObject
{
	public GUIWindowSetup window;                 // Data for the Window
	/// <summary>
	/// Titles are drawn this far away from the window, at titleHeight font size in titleStyle.
	/// </summary>
	public int titleOffset;                       // How far away from the dialog window are the titles drawn?
	public float titleHeight;                     // Font height of the title text
	public GUISkinStyle titleStyle;               // Style for the title text
	public GUIBaseSetup shipListBackground;       // Data for the background panel of the scenario or ship list
	public GUIScrollViewSetup shipList;           // Data for the scroll view
	public GUIBaseSetup previewArea;              // Data for the ship preview area
	public GUIBaseSetup shipNameLabel;            // Data for the shipNameLabel (inside previewArea)
	public int listButtonHeight;			// Height of the items in the Ship-list
	/// <summary>
	/// Added to listButtonHeight, so item n starts at n times the sum of the two.
	/// </summary>
	public int listButtonOffset;			// Addtional offset between the items of the Ship-list
	public GUISkinStyle listItemEnabled;        // Skin for enabled ships
	/// <summary>
	/// Used for entries that cannot be picked, such as ships that cannot be overwritten.
	/// </summary>
	public GUISkinStyle listItemDisabled;         // Skin for disabled ships (not overwriteable etc.)

	public GUIData_SLDSaveLoadLayout saveLoadLayout; // Layout of the save/load controls
	public string SaveTitle;                      // Title of dialog window when saving
	public string LoadTitle;                      // Title of dialog window when loading
	public string SaveTooltip;                    // Tooltip to be displayed when the save button is enabled
	public string SaveDisabledTooltip;            // Save button while the ship name is an invalid filename, or there is no ship to save
	/// <summary>
	/// Each action has an enabled and a disabled tooltip, and Cancel has one per mode.
	/// </summary>
	public string LoadTooltip;                    // Load button while there is a valid ship selected
	public string LoadDisabledTooltip;            // Load button while invalid ship is selected (empty list, etc.)
	public string CancelSaveTooltip;              // Tooltip of the Cancel Button during save
	public string CancelLoadTooltip;              // Tooltip of the Cancel Button during load
	public string DeleteTooltip;                  // Tooltip of Delete button when enabled
	public string DeleteDisabledTooltip;          // Tooltip of Delete button when disabled.
	// The confirm strings are used when confirming/denying ship overwriting/deletion
	public string ConfirmOverwriteString;         // Field to overwrite existing ship
	/// <summary>
	/// Confirmation texts for overwriting or deleting a ship, answered with YesString or NoString.
	/// </summary>
	public string ConfirmDeleteString;            // Field to delete existing ship
	public string YesString;                      // Button to confirm
	public string NoString;                       // Button to deny
}

// The following class has one role only, namely to make the settings dependent on the currently set language.
[System.Serializable]
public class GUIData_SaveLoadDialog_LanguageSwitcher
{
	/// <summary>
	/// Obsolete makes any code that reads these fields raise a warning, which steers access through
	/// the conversion below. Unity still fills them.
	/// </summary>
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUIData_SaveLoadDialog english;

	[System.Obsolete("Do not use. For Unity access only.")]
	public GUIData_SaveLoadDialog german;

	// Provides a method to translate the switcher into a GUIData_SaveLoadDialog "current data" object based on the currently active language.
	public static implicit operator GUIData_SaveLoadDialog(GUIData_SaveLoadDialog_LanguageSwitcher source)
	{
		// Picks the asset for the active language. It returns null if that language's field is
		// unassigned, and any other language throws.
		switch (CurrentLanguage.ActiveLanguage) {
		case Language.English:
			return source.english;
		case Language.German:
			return source.german;
		default:
			throw new System.Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
		}
	}
}

using System;
using UnityEngine;
// The data structure holding the settings for the tutorial messages engine.
// The managed buttons are Skip and Next.
public class GUIData_TutorialMessage : ScriptableObject
{
	public GUISkin SkinToUse;       // The skin to use to draw the buttons.
	public int SkipButtonWidth;     // The width of the Skip button
	public int SkipButtonHeight;    // Its height
	public int NextButtonWidth;     // The width of the Next button
	public int NextButtonHeight;    // Its height
	/// <summary>
	/// These defaults only apply to new assets; saved assets keep their own text.
	/// </summary>
	public string NextTooltip = "Next Step";  // Its Tooltip
	public string SkipTooltip = "Skip Tutorial";  // The Skip Button's Tooltip
}

// This class gives the "GUIData_TutorialMessage" class the "Language-Switcher"
// functionality also provided by the class "GUIData_SaveLoadDialog_LanguageSwitcher".
// This is not done by subclassing it, since Unity prefers if the data structure does not include any methods.
public class GUIData_TutorialMessage_LanguageSwitcher : ScriptableObject
{
	/// <summary>
	/// Obsolete steers callers to Convert(); Unity serialization still fills the field.
	/// </summary>
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUIData_TutorialMessage english;

	[System.Obsolete("Do not use. For Unity access only.")]
	public GUIData_TutorialMessage german;

	// Provides a method to translate the switcher into a GUIData_TutorialMessage "current data" object based on the currently active language.
	public GUIData_TutorialMessage Convert()
	{
		// Same rule as the save/load switcher, but as an explicit Convert() rather than an
		// implicit cast. Null is returned if the field for the language is unset.
		switch (CurrentLanguage.ActiveLanguage) {
		case Language.English:
			return english;
		case Language.German:
			return german;
		default:
			throw new System.Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
		}
	}
}

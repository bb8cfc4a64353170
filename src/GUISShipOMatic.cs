/*
 * Lists the layout entries of the ship building screen. Its switcher hands out the English or
 * German copy that matches the active language whenever it is converted to GUISShipOMatic.
 */
using System;
using UnityEngine;

public class GUISShipOMatic : GUISBase
{
	public GUIBaseSetup BackButton;
	public GUIBaseSetup Background;
	public GUIBaseSetup BuildButton;
	
	public GUIBaseSetup BrowseButton;

	public GUIBaseSetup WindowLabel;
}

[Serializable]
public class GUISShipOMatic_LanguageSwitcher
{
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISShipOMatic english;
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISShipOMatic german;
	
	// ReSharper disable once UnusedMember.Global
	public static implicit operator GUISShipOMatic (GUISShipOMatic_LanguageSwitcher source)
	{
		// This is evaluated at each conversion rather than cached. An unassigned language field
		// comes back unchecked.
		switch (CurrentLanguage.ActiveLanguage) {
		case Language.English:
			return source.english;
		case Language.German:
			return source.german;
		default:
			throw new Exception ("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
		}
	}
}

/*
 * Describes the level selection screen: a scrolling level list, an info panel with stats, ship
 * parts and best time, medal entries, and buttons. GUISVR_LanguageSwitcher converts implicitly to
 * the instance for the currently active language.
 */
using System;
using UnityEngine;
// ReSharper disable InconsistentNaming

public class GUISVR: GUISBase
{
	public GUIWindowSetup Window;
	public GUIBaseSetup Title;

	public GUIBaseSetup LevelListBackground;
	public GUIScrollViewSetup LevelList;
	/// <summary>
	/// The list items use two styles, so an entry can be drawn differently when it is disabled.
	/// </summary>
	public GUISkinStyle LevelListItem;
	public GUISkinStyle LevelListItemDisabled;
	/// <summary>
	/// Both values are plain floats, and nothing in this class applies them.
	/// </summary>
	public float LevelListItemHeight;
	public float LevelListItemOffset;

	public GUIBaseSetup LevelInfoBackground;
	public GUIBaseSetup LevelInfoTitle;
	public GUIBaseSetup LevelInfoDescription;
	
	public GUIBaseSetup LevelInfoStatsText;
	public GUIBaseSetup LevelInfoStatsData;
	
	public GUIBaseSetup LevelInfoShipParts;
	public GUIBaseSetup LevelInfoShipPartsValue;
	
	public GUIBaseSetup LevelInfoBestTime;
	public GUIBaseSetup LevelInfoBestTimeValue;
	
	public GUIBaseSetup SilverMedal;
    public GUIBaseSetup GoldMedal;
	public GUIBaseSetup SilverMedalTime;
	public GUIBaseSetup GoldMedalTime;
	public GUIBaseSetup AwardedMedal;

	/// <summary>
	/// Unlike the GUIBaseSetup medal entries above, these two are bare textures.
	/// </summary>
	public Texture SmallGoldMedal;
	public Texture SmallSilverMedal;
	
	public GUIBaseSetup BackButton;
	public GUIBaseSetup PlayButton;
	
	public GUIBaseSetup UseTimer;
	public GUIBaseSetup EditorButton;
}

[Serializable]
public class GUISVR_LanguageSwitcher
{
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISVR english;
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISVR german;

	// ReSharper disable once UnusedMember.Global
	public static implicit operator GUISVR (GUISVR_LanguageSwitcher source)
	{
		// Only English and German are handled. Any other active language raises an exception
		// naming that value.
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

/*
 * Bundles the text values used on the level screen: available-part modes, info labels and a
 * not-completed message. Unlike its siblings it holds no layout entries. Its switcher resolves to
 * the English or German copy.
 */
using System;

public class GUISVRMissions: GUISBase
{
	public UString AvailablePartsUnlimited;
	public UString AvailablePartsCollected;
	public UString AvailablePartsCustom;
	public UString LevelInfoShipParts;
	public UString LevelInfoBestTime;
	public UString NotCompletedText;
}

[Serializable]
public class GUISVRMissions_LanguageSwitcher
{
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISVRMissions english;
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISVRMissions german;

	// ReSharper disable once UnusedMember.Global
	public static implicit operator GUISVRMissions (GUISVRMissions_LanguageSwitcher source)
	{
		// The lookup repeats on every implicit conversion, so the result tracks language changes.
		// Unknown languages throw.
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

/*
 * Holds the settings screen's layout entries plus per-language display names for graphics quality
 * levels. GUISSettings_LanguageSwitcher keeps an English and a German instance, and its implicit
 * conversion returns whichever matches CurrentLanguage.ActiveLanguage when the conversion runs.
 */
using System;
using UnityEngine;

public class GUISSettings: GUISBase
{
	public GUIBaseSetup BackButton;
	public GUIWindowSetup Window;

	public GUIBaseSetup Background;
	public GUIBaseSetup ProfileButton;
	public GUIBaseSetup CancelButton;
	public GUIBaseSetup SaveButton;
	
	public GUIBaseSetup SoundLabel;
	public GUISliderSetup SoundSlider;
	
	public GUIBaseSetup MusicLabel;
	public GUISliderSetup MusicSlider;
	
	public GUIBaseSetup GraphicsLabel;
	public GUIDiscreteSliderSetup GraphicsSlider;
	public GUIBaseSetup GraphicsResult;
	
	public GUIBaseSetup ScreenLabel;
	public GUIDiscreteSliderSetup ScreenSlider;
	public GUIBaseSetup ScreenResult;

	public GUIBaseSetup FullscreenLabel;
	public GUIBaseSetup FullscreenCheckbox;
	
	public GUIBaseSetup SettingsLabel;
	public GUIBaseSetup ProfilesLabel;

	public string QualityFastest = "Fastest";
	public string QualityFast = "Fast";
	public string QualitySimple = "Simple";
	public string QualityGood = "Good";
	public string QualityBeautiful = "Beautiful";
	public string QualityFantastic = "Fantastic";
	
	/// <summary>
	/// Returns this instance's name field for the level. For example, QualityLevel.Good gives
	/// QualityGood, so the text follows the language instance in use. Any value outside the six
	/// cases throws.
	/// </summary>
	public string GetQualityName (QualityLevel qualityLevel)
	{
		switch (qualityLevel) {
		case QualityLevel.Beautiful:
			return QualityBeautiful;
		case QualityLevel.Fantastic:
			return QualityFantastic;
		case QualityLevel.Fast:
			return QualityFast;
		case QualityLevel.Fastest:
			return QualityFastest;
		case QualityLevel.Good:
			return QualityGood;
		case QualityLevel.Simple:
			return QualitySimple;
		default:
			throw new Exception ("Unkown quality level " + qualityLevel);
		}
	}
}

[Serializable]
public class GUISSettings_LanguageSwitcher
{
	/// <summary>
	/// Obsolete turns direct reads of these fields into compiler warnings, which steers callers to
	/// the implicit conversion below.
	/// </summary>
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISSettings english;
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISSettings german;
	
	// ReSharper disable once UnusedMember.Global
	public static implicit operator GUISSettings (GUISSettings_LanguageSwitcher source)
	{
		// The language is read on every conversion, so a change applies at the next one. The field
		// is returned as is, and any language other than English or German throws.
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

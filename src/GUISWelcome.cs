/*
 * Lists just a logo and one button for the welcome screen. The switcher selects the English or
 * German instance.
 */
using System;

// ReSharper disable InconsistentNaming
public class GUISWelcome: GUISBase
{
	public GUIBaseSetup Logo;
	public GUIBaseSetup Button;
}

[Serializable]
public class GUISWelcome_LanguageSwitcher
{
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISWelcome english;
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISWelcome german;
	
	// ReSharper disable once UnusedMember.Global
	public static implicit operator GUISWelcome (GUISWelcome_LanguageSwitcher source)
	{
		// Any value of ActiveLanguage other than English or German raises an exception instead of
		// falling back.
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

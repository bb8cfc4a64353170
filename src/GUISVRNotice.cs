/*
 * Lists a notice window with separate full-version and demo-version messages and an OK button. Its
 * switcher picks the copy for the active language.
 */
using System;

public class GUISVRNotice : GUISBase
{
	public GUIWindowSetup Window;
	
	/// <summary>
	/// Both message entries exist side by side, and nothing in this class chooses between them.
	/// </summary>
	public GUIBaseSetup FullVersionMessage;
	public GUIBaseSetup DemoVersionMessage;
	public GUIBaseSetup OKButton;
}

[Serializable]
public class GUISVRNotice_LanguageSwitcher
{
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISVRNotice english;
	[System.Obsolete("Do not use. For Unity access only.")]
	public GUISVRNotice german;
	
	// ReSharper disable once UnusedMember.Global
	public static implicit operator GUISVRNotice (GUISVRNotice_LanguageSwitcher source)
	{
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

/*
 * Holds shared settings for level intro screens: chapter, loading and key-prompt strings, normal
 * and fast-forward text speeds, vertical positions and text width, the done-text size and its
 * alpha speed, letter and fast-forward sound lists, a GUI skin, and separate arrays of intro
 * entries for the full and demo builds. As with the other switchers, the companion class converts
 * implicitly to the English or German asset for the active language and throws on any other
 * language.
 */
using System;
using UnityEngine;

public class LevelIntroGlobalData : ScriptableObject
{
	public UString ChapterString = null;
	public UString LoadingString = null;
	public UString PressKeyString = null;
	
	public float TextSpeedNormal = 0;
	public float TextSpeedFastForward = 0;
	
	public float ImagePositionY = 0;
	public float HeadingPositionY = 0;
	public float TextPositionY = 0;
	public float TextWidth = 0;
	
	public UnitySize DoneText = null;
	public float DoneTextAlphaSpeed = 0;
	public ClipList LetterSound = null;
	public ClipList FastForwardSound = null;
	
    public GUISkin Skin = null;
	
	public LevelIntroData[] LevelIntros = null;
	public LevelIntroData[] DemoLevelIntros = null;
}


[System.Serializable]
public class LevelIntroGlobalData_LanguageSwitcher
{
	[Obsolete("Do not use. For Unity access only.")]
	public LevelIntroGlobalData english = null;
	[Obsolete("Do not use. For Unity access only.")]
	public LevelIntroGlobalData german = null;
	
	public static implicit operator LevelIntroGlobalData(LevelIntroGlobalData_LanguageSwitcher source)
	{
		switch (CurrentLanguage.ActiveLanguage)
        {
            case Language.English:
                return source.english;
            case Language.German:
                return source.german;
			
			
			default:
				throw new Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
        }
	}
}

/*
 * Pause menu data consisting only of a GUI skin, wrapped so that the English or German asset is
 * picked on conversion.
 */
using System;
using UnityEngine;

[Serializable]
public class GUISPauseMenu_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.") ]
        public GUISPauseMenu english;
    [Obsolete("Do not use. For Unity access only.") ]
        public GUISPauseMenu german;
    
    public static implicit operator GUISPauseMenu(GUISPauseMenu_LanguageSwitcher source)
    {
        switch (CurrentLanguage.ActiveLanguage)
        {
            case Language.English:
                return source.english;
            case Language.German:
                return source.german;
            default:
                // Languages beyond the two listed throw, naming the language in the message.
                throw new Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
        }
    }
}

public class GUISPauseMenu : GUISBase
{
    public GUISkin Skin;
}

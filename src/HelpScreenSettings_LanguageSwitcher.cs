/*
 * Holds one HelpScreenSettings per language and converts implicitly to the one for
 * CurrentLanguage.ActiveLanguage, so a switcher can be used wherever settings are expected; any
 * language other than English or German throws.
 */
using UnityEngine;
using System;

[Serializable]
public class HelpScreenSettings_LanguageSwitcher {
    [Obsolete("Do not use. For Unity access only.")]
    public HelpScreenSettings english;
    
    [Obsolete("Do not use. For Unity access only.")]
    public HelpScreenSettings german;
    
    public static implicit operator HelpScreenSettings (HelpScreenSettings_LanguageSwitcher source) {
        switch (CurrentLanguage.ActiveLanguage) {
            case Language.English: {
                return source.english;
            }
            case Language.German: {
                return source.german;
            }
            default: {
                throw new Exception ("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
            }
        }
    }
}

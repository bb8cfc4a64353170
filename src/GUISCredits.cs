/*
 * Credits screen layout with a back button and credits text, plus a per-language wrapper that
 * converts implicitly to the copy for CurrentLanguage.ActiveLanguage.
 */
using System;
using UnityEngine;

[Serializable]
public class GUISCredits_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.") ]
        public GUISCredits english;
    [Obsolete("Do not use. For Unity access only.") ]
        public GUISCredits german;
    
    /// <summary>
    /// A null wrapper throws when its fields are read, and an unknown language throws with its name
    /// in the message.
    /// </summary>
    public static implicit operator GUISCredits(GUISCredits_LanguageSwitcher source)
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

public class GUISCredits : GUISBase
{
        public GUIBaseSetup BackButton;
    
        public GUIBaseSetup Credits;
}

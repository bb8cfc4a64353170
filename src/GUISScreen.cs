/*
 * Layout for the exit, settings and buy buttons, with a per-language wrapper resolved by implicit
 * conversion.
 */
using System;
using UnityEngine;

[Serializable]
public class GUISScreen_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISScreen english;
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISScreen german;

    /// <summary>
    /// Reads CurrentLanguage at conversion time, and the returned asset stays fixed after that;
    /// languages other than English and German throw.
    /// </summary>
    public static implicit operator GUISScreen(GUISScreen_LanguageSwitcher source)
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

public class GUISScreen : GUISBase
{
    public GUIBaseSetup ExitButton;
    public GUIBaseSetup SettingsButton;
    public GUIBaseSetup BuyButton;
}

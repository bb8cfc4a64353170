/*
 * Holds the save and load window's layout and picks the settings asset for the active language
 * whenever the switcher is converted to it.
 */
using UnityEngine;

public class SaveLoadSettingsEd : ScriptableObject
{
    public GUIWindowSetup window;
}

[System.Serializable]
public class SaveLoadSettingsEd_LanguageSwitcher
{

    [System.Obsolete("Do not use. For Unity access only.")]
    public SaveLoadSettingsEd english;

    [System.Obsolete("Do not use. For Unity access only.")]
    public SaveLoadSettingsEd german;

    /// <summary>
    /// The language is read at each conversion, so a result stored earlier keeps its language; any
    /// language other than English or German throws.
    /// </summary>
    public static implicit operator SaveLoadSettingsEd(SaveLoadSettingsEd_LanguageSwitcher source)
    {
        switch(CurrentLanguage.ActiveLanguage) {
            case Language.English:
            return source.english;

            case Language.German:
            return source.german;

            default:
                throw new System.Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");

        }
    }
}

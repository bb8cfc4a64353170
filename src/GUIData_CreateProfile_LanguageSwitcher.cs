using System;
using UnityEngine;

/// <summary>
/// Holds the GUIData_CreateProfile of each language (asset "Data/CreateProfile").
/// </summary>
public class GUIData_CreateProfile_LanguageSwitcher : ScriptableObject
{
    [Obsolete("Do not use. For Unity access only.")]
    public GUIData_CreateProfile english;

    [Obsolete("Do not use. For Unity access only.")]
    public GUIData_CreateProfile german;

    /// <summary>
    /// Returns the data of the current language.
    /// </summary>
    public GUIData_CreateProfile Convert()
    {
        switch (CurrentLanguage.ActiveLanguage)
        {
            case Language.English:
                return english;
            case Language.German:
                return german;
            default:
                throw new Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
        }
    }
}

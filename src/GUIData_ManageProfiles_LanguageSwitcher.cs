using System;
using UnityEngine;

/// <summary>
/// Holds the GUIData_ManageProfiles of each language (asset "Data/ManageProfiles").
/// </summary>
public class GUIData_ManageProfiles_LanguageSwitcher : ScriptableObject
{
    [Obsolete("Do not use. For Unity access only.")]
    public GUIData_ManageProfiles english;

    [Obsolete("Do not use. For Unity access only.")]
    public GUIData_ManageProfiles german;

    /// <summary>
    /// Returns the data of the current language.
    /// </summary>
    public GUIData_ManageProfiles Convert()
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

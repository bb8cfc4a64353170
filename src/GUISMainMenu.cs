/*
 * Per-language holder and text asset for main menu strings about level completion, best time, part
 * counts and a locked leaderboard.
 */
using System;
using UnityEngine;

[Serializable]
public class GUISMainMenu_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISMainMenu english;
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISMainMenu german;

    /// <summary>
    /// Chooses the English or German asset by the language current at conversion, so a later
    /// language change needs a new conversion.
    /// </summary>
    public static implicit operator GUISMainMenu(GUISMainMenu_LanguageSwitcher source)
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

public class GUISMainMenu : GUISBase
{
    /// <summary>
    /// These literals are only defaults; values saved in the asset replace them. They assign
    /// through an implicit conversion from string to UString.
    /// </summary>
    public UString      LevelNotCompleted = "Not yet completed!";
    public UString      BestTime          = "Your best:";
    public UString      Parts             = "Parts: ";
    public UString      NoParts           = "No parts on level";
    public UString      LeaderboardLockedText = "This feature is not available in the Demo version of Bob Came in Pieces.";
    public UString      LeaderboardLockedToolTip = "Bummer...";
}

/*
 * Bundles layout setups, strings and textures for a results window, with separate title,
 * stats-text, medal and replay entries for a VR variant and a Campaign variant. It derives from
 * GUISBase, and the switcher below hands out the English or German instance for the active
 * language.
 */
using UnityEngine;
using System;

public class GUISVRResults : GUISBase
{
    public GUIWindowSetup Window = null;
    public GUIBaseSetup WindowTitle = null;
    public String WindowTitleVR = null;
    public String WindowTitleCampaign = null;

    public GUIBaseSetup StatsBackground = null;
    public GUIBaseSetup StatsTitle = null;
    public String StatsTitleVR = null;
    public String StatsTitleCampaign = null;
    public GUIBaseSetup StatsText = null;
    public GUIBaseSetup StatsData = null;
    public String StatsTextBaseVR = null;
    public String StatsTextBaseCampaign = null;
    public String StatsTextBestTime = null;
    public GUIBaseSetup CurrentTimeMedalCampaign = null;
    public GUIBaseSetup CurrentTimeMedalVR = null;
    public GUIBaseSetup BestTimeMedalCampaign = null;
    public GUIBaseSetup BestTimeMedalVR = null;

    public GUIBaseSetup SilverMedal = null;
    public GUIBaseSetup SilverMedalTime = null;
    public GUIBaseSetup GoldMedal = null;
    public GUIBaseSetup GoldMedalTime = null;
    /// <summary>
    /// The small medals are plain textures with tooltip strings beside them, unlike the silver and
    /// gold medals above, which are full GUIBaseSetup entries with their own time setups.
    /// </summary>
    public Texture SmallGoldMedal = null;
    public Texture SmallSilverMedal = null;
    public string SmallGoldMedalTooltip = null;
    public string SmallSilverMedalTooltip = null;

    public GUIBaseSetup PlayNextButton = null;
    public GUIBaseSetup MenuButton = null;
    public GUIBaseSetup ReplayButtonCampaign = null;
    public GUIBaseSetup ReplayButtonVR = null;

    public GUIBaseSetup UseTimer = null;
}

[System.Serializable]
public class GUISVRResults_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.")]
    public GUISVRResults english = null;
    [Obsolete("Do not use. For Unity access only.")]
    public GUISVRResults german = null;

    /// <summary>
    /// Conversion reads CurrentLanguage.ActiveLanguage each time it runs. A switcher whose matching
    /// field is unset yields null, and a language outside the two cases throws.
    /// </summary>
    public static implicit operator GUISVRResults(GUISVRResults_LanguageSwitcher source)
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

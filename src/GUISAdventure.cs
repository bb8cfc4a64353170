/*
 * Layout data for the adventure screen, plus a wrapper that holds one copy per language and picks
 * the active one on implicit conversion.
 */
using System;
using UnityEngine;

[Serializable]
public class GUISAdventure_LanguageSwitcher
{
    /// <summary>
    /// Marked obsolete so that code reading the language fields directly gets a warning; as public
    /// fields, Unity still serializes them.
    /// </summary>
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISAdventure english;
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISAdventure german;

    public static implicit operator GUISAdventure(GUISAdventure_LanguageSwitcher source)
    {
        switch (CurrentLanguage.ActiveLanguage)
        {
            case Language.English:
                return source.english;
            case Language.German:
                return source.german;
            default:
                // Any language other than English or German throws instead of falling back.
                throw new Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
        }
    }

}    


    public class GUISAdventure : GUISBase
{
     public GUIBaseSetup      BackgroundLeft;
     public GUIBaseSetup      BackgroundRight;
     public GUIBaseSetup      BackButton;
     public GUIWindowSetup    Window;
	 public GUIBaseSetup      Title;
	 public GUIScrollViewSetup ScrollView;
	
	 public GUILevelItemSetup	ScrollViewItem;
	
	 public GUILevelSetup		RightPanel;
     /// <summary>
     /// Allocated with 14 slots; values saved in the asset replace this when it loads.
     /// </summary>
     public GUILevelInfo[]      LevelInfo = new GUILevelInfo[14];
}

/*
 * Quit confirmation layout with a window, message text and OK and cancel buttons, plus a wrapper
 * that converts implicitly to the copy matching the active language.
 */
using System;

        [Serializable]
public class GUISQuit_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISQuit english;
    [Obsolete("Do not use. For Unity access only.") ]
    public GUISQuit german;

    public static implicit operator GUISQuit(GUISQuit_LanguageSwitcher source)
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

public class GUISQuit : GUISBase
{
    /// <summary>
    /// The window setup carries a Movable flag in addition to position, content and style.
    /// </summary>
    public GUIWindowSetup    Window;
    public GUIBaseSetup      Text;
    public GUIBaseSetup      OKButton;
    public GUIBaseSetup      CancelButton;
}

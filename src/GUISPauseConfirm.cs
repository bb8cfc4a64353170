/*
 * Layout of the pause confirmation frame, its OK and cancel buttons and its information text, with
 * a wrapper that selects the English or German asset from the active language.
 */
using System;

using UnityEngine;

[Serializable]
public class GUISPauseConfirm_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.") ]
        public GUISPauseConfirm english;
    [Obsolete("Do not use. For Unity access only.") ]
        public GUISPauseConfirm german;
    
    public static implicit operator GUISPauseConfirm(GUISPauseConfirm_LanguageSwitcher source)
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

public class GUISPauseConfirm : GUISBase
{
            public GUIBaseSetup Frame;
            public GUIBaseSetup OkButton;
            public GUIBaseSetup CancelButton;
            public GUIBaseSetup InformationTextSetup;
            /// <summary>
            /// The text itself is kept apart from InformationTextSetup, which supplies position,
            /// content and style.
            /// </summary>
            public UString InformationText;
}

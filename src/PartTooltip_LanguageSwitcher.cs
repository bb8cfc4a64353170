/*
 * Per-language tooltip assets; the implicit conversion returns the one matching
 * CurrentLanguage.ActiveLanguage at the moment it runs and throws for any other language.
 */
using UnityEngine;
using System;

[Serializable]
public class PartTooltip_LanguageSwitcher {
    [Obsolete("Do not use. For Unity access only.")]
    public PartTooltip english;
    
    [Obsolete("Do not use. For Unity access only.")]
    public PartTooltip german;
    
    public static implicit operator PartTooltip (PartTooltip_LanguageSwitcher source) {
        switch (CurrentLanguage.ActiveLanguage) {
            case Language.English: {
                return source.english;
            }
            case Language.German: {
                return source.german;
            }
            default: {
                throw new Exception ("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
            }
        }
    }
}

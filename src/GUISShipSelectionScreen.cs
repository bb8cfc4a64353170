/*
 * Holds designer-set layout for a ship selection screen as a ScriptableObject asset. The asset
 * covers a window, a title, a ship preview, a parts grid with its box and text styles, and accept,
 * edit and cancel buttons. The companion serializable switcher holds one asset per language. It
 * converts implicitly to whichever one matches CurrentLanguage.ActiveLanguage, so a caller gets
 * the language-specific layout just by assigning the switcher to a GUISShipSelectionScreen
 * variable.
 */
using System;
using UnityEngine;

public class GUISShipSelectionScreen : ScriptableObject
{
    [SerializeField]
    public GUIWindowSetup Window = null;

    [SerializeField]
    public GUIBaseSetup Title = null;

    [SerializeField]
    public GUIBaseSetup ShipBackground = null;

    [SerializeField]
    public GUIBaseSetup ShipTitle = null;

    [SerializeField]
    public GUIBaseSetup Ship = null;
    [SerializeField]
    public float ShipMargin = 0;

    [SerializeField]
    public GUIBaseSetup PartsBackground = null;

    [SerializeField]
    public GUIBaseSetup PartsHeader = null;

    [SerializeField]
    public GUIBaseSetup PartsArea = null;
    [SerializeField]
    public float PartsAreaOffsetX = 0;
    [SerializeField]
    public float PartsAreaOffsetY = 0;


    [SerializeField]
    public GUISkinStyle PartsBox;

    [SerializeField]
    public GUISkinStyle PartsText;

    [SerializeField]
    public float PartsOffset = 0;

    [SerializeField]
    public int PartsSize = 0;

    [SerializeField]
    public int PartsColumns = 0;

    [SerializeField]
    public GUIBaseSetup AcceptButton = null;

    [SerializeField]
    public GUIBaseSetup EditButton = null;

    [SerializeField]
    public GUIBaseSetup CancelButton = null;

    [SerializeField]
    public Texture InfinityImage = null;
}

[System.Serializable]
public class GUISShipSelectionScreen_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.")]
    public GUISShipSelectionScreen english = null;
    [Obsolete("Do not use. For Unity access only.")]
    public GUISShipSelectionScreen german = null;

    /// <summary>
    /// Reads the active language each time the conversion runs, so a language change shows up on
    /// the next conversion. A language other than English or German throws rather than returning
    /// null, but an unset field for a listed language still comes back as null.
    /// </summary>
    public static implicit operator GUISShipSelectionScreen(GUISShipSelectionScreen_LanguageSwitcher source)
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

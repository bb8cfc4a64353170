/*
 * Defines a ScriptableObject asset holding the ship builder's UI text, plus a serializable
 * switcher that holds an English and a German asset and converts implicitly to the one for the
 * active language.
 */
using System;
using UnityEngine;

/// <summary>
/// This is an asset file defines all strings that are visible via the ingame UI.
/// </summary>
public class ShipBuilderStrings : ScriptableObject
{
    // Ship building UI elements
    public string ToolsBox;
    public string ModulesBox;
    public string NewShip;
    public string LoadShip;
    public string SaveShip;
    public string SaveShipAs;
    public string Clone;
    public string Undo;
    public string Redo;
    public string Help;
    public string Exit;

    // Ship saving message box
    public string AskSaveShipText = "Do you want to save your ship?";
    public string AskSaveShipYes = "Yes";
    public string AskSaveShipNo = "No";
    public string AskSaveShipCancel = "Cancel";
}

[System.Serializable]
public class ShipBuilderStrings_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.")]
    public ShipBuilderStrings english;
    [Obsolete("Do not use. For Unity access only.")]
    public ShipBuilderStrings german;

    /// <summary>
    /// Reads the active language on each conversion; any language other than English or German
    /// throws.
    /// </summary>
    public static implicit operator ShipBuilderStrings(ShipBuilderStrings_LanguageSwitcher source)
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

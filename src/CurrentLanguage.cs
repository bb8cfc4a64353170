using UnityEngine;

/// <summary>
/// The language the game is shown in. Nothing in the game sets it: it follows the system's
/// language, German where that is German, else English.
/// </summary>
public static class CurrentLanguage
{
	public static Language ActiveLanguage = Application.systemLanguage == SystemLanguage.German ? Language.German : Language.English;
}

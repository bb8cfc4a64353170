/*
 * Configuration asset for the key-mapping module's UI: per-mode widget layouts, mapping animation
 * frames, input-type icons, fade timings and key names. ModuleMapperData_LanguageSwitcher keeps
 * one asset per language and converts implicitly to the one for the active language.
 */
using UnityEngine;
using System;

public class ModuleMapperData : ScriptableObject {
	public GUISkinStyle activeMappingField;

	public ModuleMapperSettingData singleHoverMode;
	public ModuleMapperSettingData doubleHoverMode;
	public ModuleMapperSettingData singleMappingMode;
	public ModuleMapperSettingData doubleMappingMode;

	public GUIAnimation mappingAnimationFrames;

	public Texture inputTypeMixed;
	public Texture inputTypeKeyboard;
	public Texture inputTypeGamepad;

	public float fadeWaitTime;
	public float fadeTime;
	
	public KeyboardGamepadNames mappingNames;
}

[Serializable]
public class ModuleMapperData_LanguageSwitcher {
	[Obsolete("Do not use. For Unity access only.")]
	public ModuleMapperData english;

	[Obsolete("Do not use. For Unity access only.")]
	public ModuleMapperData german;

	/// <summary>
	/// Reads CurrentLanguage.ActiveLanguage on each conversion; any language other than English or
	/// German throws.
	/// </summary>
	public static implicit operator ModuleMapperData(ModuleMapperData_LanguageSwitcher source) {
		switch(CurrentLanguage.ActiveLanguage) {
			case Language.English:
				return source.english;
			case Language.German:
				return source.german;
			default:
				throw new Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
		}
	}
}

/*
 * Serializable layout records for one mapper mode: each widget pairs a screen rectangle with
 * content and a skin style, and buttons carry separate enabled and disabled styles.
 */
using System;
using UnityEngine;

[Serializable]
public class ModuleMapperSettingData {
	public SimpleWidgetSetup window;
	public SimpleWidgetSetup header;
	public SimpleWidgetSetup instructions;
	public UString instructionsText;
	public SimpleWidgetSetup image1;
	public SimpleWidgetSetup image2;
	
	public SimpleWidgetSetup mappingField1;
	public SimpleWidgetSetup mappingField2;
	/// <summary>
	/// Plain rectangles with no content or style, unlike the mapping fields above.
	/// </summary>
	public Rect mappingAnimation1;
	public Rect mappingAnimation2;

	public SimpleWidgetSetup addBindingButton;
	public SimpleButtonSetup closeButton;
}

[Serializable]
public class SimpleWidgetSetup {
	public Rect position;
	public GUIContent content;
	public GUISkinStyle style;
}

[Serializable]
public class SimpleButtonSetup {
	public Rect position;
	public GUIContent content;
	public GUISkinStyle enabledStyle;
	public GUISkinStyle disabledStyle;
}

using UnityEngine;

/// <summary>
/// The tooltips type
/// </summary>
public enum TooltipType
{
	/// <summary>
	/// A toolbar
	/// </summary>
	Toolbar,
	/// <summary>
	/// Module in the editor
	/// </summary>
	GridModule,
	/// <summary>
	/// Module in the GUI
	/// </summary>
	GUIModule,
}

using UnityEngine;

/// <summary>
	/// Design data for the tutorial selection.
	/// </summary>
public class GUIData_TutorialSelection : ScriptableObject
{
	/// <summary>
	/// Contains all the animation related data.
	/// </summary>
	public GUIAnimation Animation;

	/// <summary>
	/// The offset, from the Selection GUI Component, where we should draw the button.
	/// </summary>
	public UnityPoint OffsetFromButton;
}

/*
 * Serializable pair of a style name and a rectangle, both empty by default.
 */
using UnityEngine;

[System.Serializable]
public class GuiLayoutData
{
	public string Style = null;
	public Rect Position = default(Rect);
}

using UnityEngine;

/// <summary>
/// Snapping direction
/// </summary>
public enum SnapDirection
{
	/// <summary>
	/// Eight directions counter-clockwise from Right, in 45 degree steps.
	/// </summary>
	Right,    TopRight,
	Top,	  TopLeft,
	Left,     BottomLeft,
	Bottom,   BottomRight,

};

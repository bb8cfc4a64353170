using UnityEngine;

/// <summary>
/// These Rects are placed inside a window of WindowWidth by WindowHeight.
/// </summary>
public class GUIData_ResultsScreen : ScriptableObject
{
	public int WindowWidth;          // Width of the results screen window
	public int WindowHeight;         // Height
	public Rect PreviewArea;         // Position and size of the ship preview area
	public Rect StatsFrame;          // Position and size of the statistics frame
	public Rect StatsHeader;         // Position and size of the statistics header
	public Rect StatsText;           // Position and size of the statistics text items
	public Rect StatsNumbers;        // Position and size of the statistics number items
	public Rect PartsFrame;          // Position and size of the parts requirements frame
	public UnitySize PartsHeader;    // Position and size of the parts requirements header
	/// <summary>
	/// One value serves as the gap between icons, below the header and above the bottom edge.
	/// </summary>
	public int PartsOffset;          // Vertical offset between parts' icons as well as from the header and also the floor (bottom)
	/// <summary>
	/// The default of 2 only applies to newly created assets; existing assets keep their serialized
	/// value.
	/// </summary>
	public int PartRows = 2;         // Amount of rows that the Build List is supposed to occupy at most
	public Texture GoldMedal;        // Texture to draw for gold medals
	public Texture SilverMedal;      // Texture to draw for silver medals
	/// <summary>
	/// Medals are placed from the upper right corner of their cell, offset by these paddings.
	/// </summary>
	public float MedalPaddingX;      // Horizontal padding between a medals upper right corner and the corner of its cell
	public float MedalPaddingY;      // Vertical padding between a medals upper right corner and the corner of its cell
	public float MedalRowOffset;     // Vertical offset between rows of grid items
	public string UseTimerText;      // Text for "Use Timer" toggle
	/// <summary>
	/// Despite the "Style" suffix, these four hold strings, and the comments describe them as
	/// button content.
	/// </summary>
	public string NextButtonStyle;   // Content of the "Mission complete, next mission" button
	public string ReplayButtonStyle; // Content of the "Replay mission" button
	public string MenuButtonStyle;   // Content of the "Back to main menu" button
	public string UseTimerStyle;     // Style of the "Use Timer" toggle
	public Rect NextButton;          // Position and size of the "Mission complete, next mission" button
	public Rect ReplayButton;        // Position and size of the "Replay mission" button
	public Rect MenuButton;          // Position and size of the "Back to main menu" button
	public Rect UseTimerPosition;    // Position and size of the "Use Timer" toggle
	public string NextTooltip;		// Tooltip for the Next button
	public string ReplayTooltip;		// Tooltip for the Replay button
	public string MenuTooltip;		// Tooltip for the Menu button
	public string UseTimerTooltip;		// Tooltip for the Use Timer button

	/// <summary>
	/// Public, so it is serialized with the asset as well as set at runtime.
	/// </summary>
	public GUISkin CurrentSkin;                // When we set it up, we grab the right skin for the appropriate language.

}

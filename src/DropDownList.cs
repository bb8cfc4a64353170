using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drop Down List script component. Tie this into any Game object by way of using
/// one of the "AddComponent" framework methods. Example:
/// DropDownList dropList = (DropDownList)this.gameObject.AddComponent("DropDownList");
/// 
/// Use the supplied AddItem, and SetList methods to change what the widget displays, 
/// once you decide this is the one for you.
/// 
/// NOTE: When drawn near the bottom of the screen, this widget will
/// NOT auto-position itself to be completly visible on screen, the button may appear
/// cut off at the bottom of the screen.
/// 
/// Work around described below:
/// The easiest way to get around this is to use supplied LineHeight, times the amount
/// of elements that will be drawn in the list. All you need to then do is subtract 
/// the calculated value from the Screen Height - your control height, and you'll be 
/// able to fit the fully extended list easily in view.
/// </summary>
public class DropDownList : MonoBehaviour
{
	// Private fields:

	/// <summary>
	/// Whether the drop down is currently open (expanded).
	/// </summary>
	private bool Open = false;

	/// <summary>
	/// The currently selected element in the drop down list.
	/// </summary>
	private int Selection = 0;

	/// <summary>
	/// List of all strings that are drawn in the drop down box
	/// </summary>
	private List<string> ListItems = new List<string>();

	/// <summary>
	/// The skin that we will use to render this.
	/// </summary>
	private GUISkin Skin;

	/// <summary>
	/// Stores our control position (our on window position is zero based).
	/// </summary>
	private Rect Position;

	/// <summary>
	/// Stores our actual window position (uses absolute positioning).
	/// </summary>
	private Rect WindowRect;

	/// <summary>
	/// The height, in pixels, that a single line of this control is.
	/// </summary>
	private float LineHeight = 20;

	// METHODS:
	/// <summary>
	/// Called during rendering, this is the method that draws the control, returning
	/// the selected element (by index) this method draws both the collapsed and expanded
	/// version.
	/// </summary>
	/// <param name="position">
	/// Where we should draw ourselves (relative to the window we're drawn on).
	/// </param>
	/// <returns>
	/// A int value of the currently selected element in the drop down list.
	/// </returns>
	public int DoGUI(Rect position)
	{
		// Opps, we're empty, let the user know.
		if (ListItems.Count < 1) {
			// Throws instead of drawing, so items must be added before the first DoGUI.
			throw new Exception("DropDown list is empty");
		}

		// Opps, we don't have a skin, lets let them know.
		if (Skin == null) {
			// SetSkin must be called before drawing.
			throw new Exception("No skin set for DropDown");
		}

		// Store the passed in position.
		Position = position;

		// Setup our position for the window.
		// Copy our X and Y.
		WindowRect.x = Position.x;
		// Only x and y are copied. Width and height come from CalculateWindowSize and stay 0 until
		// the list and the skin are both set.
		WindowRect.y = Position.y;

		// The caller's skin is swapped out and restored, so GUI.skin is unchanged after this call.
		GUISkin CachedSkin = GUI.skin;
		GUI.skin = Skin;

		if (Open)
		{
			// Draw the expanded version.
			GUI.Window(0, WindowRect, RenderWindow, GUIContent.none);
		}
		else
		{
			// Draw the collapsed version.
			if (GUI.Button(Position, ListItems[Selection], "ClosedButton")){

				// Flag the open condition.
				Open = true;
			}
		}

		// Restore the cached skin.
		GUI.skin = CachedSkin;

		return Selection;
	}

	/// <summary>
	/// Sets up the window's contents.
	/// </summary>
	/// <param name="id">
	/// Window identifier, we don't use this at all.
	/// </param>
	private void RenderWindow(int id)
	{
		// Remember to null out our position here, since we pass in the literal window
		// coordinates.
		Rect temp = new Rect(0,0,WindowRect.width,LineHeight);

		// Row 0 repeats the current selection, and clicking it only collapses the list. Item rows
		// follow at LineHeight steps, and clicking one stores its index and collapses.
		if (GUI.Button(temp, ListItems[Selection], "OpenButton")) {
			// Collapse the drop down.
			Open = false;
		}

		// Kick out the list items.
		for (int count = 0; count < ListItems.Count; count++){
			// Track where we are.
			temp.y += LineHeight;

			// Draw the actual button.
			if (GUI.Button(temp, ListItems[count], "Item")){

				// Track the selected index.
				Selection = count;

				// Collapse the drop down.
				Open = false;
			}
		}
	}
	
	/// <summary>
	/// Calculates the window size with the data at hand, needs calling after
	/// anytime the list changes, or the skin changes.
	/// </summary>
	private void CalculateWindowSize()
	{
		// Get out if we're not ready.
		if (ListItems.Count < 1 || Skin == null) {
			// Returns early and keeps the previous size; AddItem, SetList or SetSkin rerun it
			// later.
			return;
		}

		// Cache what we're going to return (the height starts with the header row).
		float width = 0, height = LineHeight;

		// Calculate the needed width/height.
		foreach (string holder in ListItems) {
			// Setup our temp content.
			GUIContent content = new GUIContent(holder);
			// Calc our width.
			float request = Skin.GetStyle("Item").CalcSize(content).x;

			// Track the widest request.
			if (request > width) {
				width = request;
			}

			// Update the height, each time heightwise
			height += LineHeight;
		}
		// Setup the end width/height, and add the padding (left and right, top and bottom).
		// Left and right padding.
		width += Skin.GetStyle("Item").padding.left;
		// Example: widest item 120, LineHeight 20, three items, padding left/right 4 and
		// top/bottom 2. Width is 120+8=128 and height is 20+60+4=84.
		width += Skin.GetStyle("Item").padding.right;

		// Top and bottom padding.
		height += Skin.GetStyle("Item").padding.top;
		height += Skin.GetStyle("Item").padding.bottom;


		// Push our results back into the cache.
		WindowRect.width = width;
		WindowRect.height = height;
	}

	/// <summary>
	/// Adds a single item to the drop down element.
	/// </summary>
	/// <param name="item">
	/// what items we want to add.
	/// </param>
	public void AddItem(string item)
	{
		// Add the item.
		ListItems.Add(item);

		// Recalc the size.
		CalculateWindowSize();
	}

	/// <summary>
	/// Overloads the list with a new list of strings. Use this to add initial elements.
	/// </summary>
	/// <param name="list">
	/// A <see cref="List<System.String>"/> list of strings.
	/// </param>
	public void SetList(List<string> list)
	{
		// Set the new list, and keep the selection inside it.
		ListItems = list;
		// The list is kept by reference, not copied, so later changes by the caller are shown
		// without recalculating the size. Selection is reset only when out of range; otherwise the
		// same index is kept even if its item changed.
		if (Selection >= list.Count) {
			Selection = 0;
		}

		// Recalc the size.
		CalculateWindowSize();
	}

	/// <summary>
	/// Set the skin to use for rendering, note that we use the skin's  "Item" style
	/// at the end of the day. 
	/// </summary>
	/// <param name="skin">
	/// Skin to use.
	/// </param>
	public void SetSkin(GUISkin skin)
	{
		// Set the skin.
		Skin = skin;

		// Set the default height of each individual textual element
		LineHeight = Skin.GetStyle("Item").lineHeight;

		// Recalc the size.
		CalculateWindowSize();
	}


	/// <summary>
	/// Returns an item of the list.
	/// </summary>
	/// <param name="item">
	/// The index of the list element to return.
	/// </param>
	/// <returns>
	/// The currently held string at the "item" positon in the list.
	/// </returns>
	public string GetItem(int item)
	{
		// An index outside the list throws ArgumentOutOfRangeException from List<T>.
		return ListItems[item];
	}
}

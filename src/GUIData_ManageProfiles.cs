using UnityEngine;

/// <summary>
/// Layout and text for the profile manager. The UString fields hold player-facing text for the
/// limit message and the delete confirmation.
/// </summary>
public class GUIData_ManageProfiles : ScriptableObject
{
    public GUIWindowSetup window;                 // Data for the Window
	public GUIBaseSetup header;                   // Data for the header
	public GUIBaseSetup profileListBackground;    // Data for the background of the profile list
	public GUIScrollViewSetup profileList;        // Data for the profile list
	/// <summary>
	/// Items in the list are stacked at this fixed pixel height.
	/// </summary>
	public int ListItemHeight;                    // Height of each item in the list (in pixels)
	public GUIBaseSetup profileViewBackground;    // Data for the background panel of the parts list
	public GUIBaseSetup profileViewHeader;        // Data for the header of the parts list
	public GUIBaseSetup profileViewLabels;        // Data for the upper label of the parts list
	public GUIBaseSetup profileViewValues;        // Data for the lower label of the parts list
	public GUIBaseSetup closeButton;              // Data for the close button
	public GUIBaseSetup createNewButton;          // Data for the profile create button
	/// <summary>
	/// Load and delete use GUIButtonSetup while the other buttons use GUIBaseSetup. Changing a
	/// field's type drops the values stored in existing assets.
	/// </summary>
	public GUIButtonSetup loadButton;             // Data for the profile load button
	public GUIBaseSetup copyButton;               // Data for the profile copy button
	public GUIButtonSetup deleteButton;           // Data for the profile delete button
	public GUISkinStyle standardListItem;         // Style for a regular profile in the list
	public GUISkinStyle loadedListItem;           // Style for the currently loaded profile in the list
    /// <summary>
    /// Shown with profileLimitReachedOK as its only button.
    /// </summary>
    public UString profileLimitReached;           // Message for when the player exceeds the profile limit
	public UString profileLimitReachedOK;         // Confirm button text for the message
	public UString confirmDelete;                 // Confirm deletion text
	public UString confirmYes;                    // Text to put on the YES button
	public UString confirmNo;                     // Text to put on the NO button
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window that shows player profiles and allows the player to select,
/// create and delete profiles.
/// </summary>
public class ManageProfiles
{
    /// <summary>
    /// Stores the list item data for the player profiles.
    /// </summary>
    private class ListItem
    {
        /// <summary>
        /// The index of the profile in the profile list.
        /// </summary>
        public int Index;
        
        /// <summary>
        /// The player profile this item refers to.
        /// </summary>
        public PlayerProfile Profile;
        
        /// <summary>
        /// Creates a new object with the specified parameters.
        /// </summary>
        public ListItem(int index, PlayerProfile profile)
        {
            Index = index;
            Profile = profile;
        }
    }
    
    private GUIData_ManageProfiles settings;
    
    private EvtWindow guiWindow;
    private EvtLabel guiHeader;
    private EvtButton guiCloseButton;
    private EvtLabel guiProfileListBackground;
    private EvtScrollview guiProfileList;
    private EvtButton guiCreateNewButton;
    private EvtButton guiLoadButton;
    private EvtLabel guiProfileViewBackground;
    private EvtLabel guiProfileViewHeader;
    private EvtLabel guiProfileViewLabels;
    private EvtLabel guiProfileViewValues;
    private EvtButton guiCopyButton;
    private EvtButton guiDeleteButton;
    
    /// <summary>
    /// Maps each list toggle to its item. It is rebuilt on every LoadProfiles, so toggles never
    /// outlive one load.
    /// </summary>
    private Dictionary<EvtToggle, ListItem> profiles;
    /// <summary>
    /// The highlighted entry. Load, Copy and Delete act on its profile, so LoadProfiles must always
    /// leave it set.
    /// </summary>
    private EvtToggle currentlySelectedButton;
    /// <summary>
    /// The entry drawn with the loaded style. It tracks Profiles.SelectedProfile, not the
    /// highlight.
    /// </summary>
    private EvtToggle loadedProfileButton;
    
    private Sound acceptSound;
    private Sound backSound;
    private bool enabled;
    /// <summary>
    /// True while a child dialog has replaced this window; the window is removed but Closed is not
    /// raised.
    /// </summary>
    private bool temporaryHidden;
    /// <summary>
    /// True while a message or confirm dialog is open; every button handler returns early while it
    /// is set.
    /// </summary>
    private bool disableInput;
    /// <summary>
    /// Set when a child dialog hands control back, so the same MenuCancel press that closed the
    /// child does not also close this window.
    /// </summary>
    private bool disableHotkeysOneFrame;
    
    /// <summary>
    /// Called when the window is closed.
    /// </summary>
    public event Action Closed;
    
    /// <summary>
    /// If true the window is visible on screen.
    /// </summary>
    public bool Enabled
    {
        get { return enabled; }
    }
    
    /// <summary>
    /// Creates a new object with the specified parameters.
    /// </summary>
    public ManageProfiles(GUIData_ManageProfiles guiSettings)
    {
        settings = guiSettings;
        enabled = false;
        profiles = new Dictionary<EvtToggle, ListItem>();
        CreateGUIObjects();
    }
    
    /// <summary>
    /// Shows the GUI with the specified sounds.
    /// </summary>
    public void Show(Sound acceptSound, Sound backSound)
    {
        this.acceptSound = acceptSound;
        this.backSound = backSound;
        Show();
    }
    
    /// <summary>
    /// Shows the GUI.
    /// </summary>
    private void Show()
    {
        EvtWidgetManager.AddWidget(guiWindow);
        enabled = true;
        temporaryHidden = false;
        disableInput = false;
        
        LoadProfiles();
    }
    
    /// <summary>
    /// Hides the GUI.
    /// </summary>
    public void Hide()
    {
        enabled = false;
        EvtWidgetManager.RemoveWidget(guiWindow);
        
        if (Closed != null)
            Closed();
    }
    
    /// <summary>
    /// Called once per frame.
    /// </summary>
    public void Update()
    {
        UpdateGUISettings();
        
        // Cancel closes the window only while it is on screen, no modal dialog is open, and no
        // child dialog has just returned in this frame.
        if (disableHotkeysOneFrame == false && temporaryHidden == false && disableInput == false && Input.GetButtonDown("MenuCancel"))
        {
            Hide();
        }
        
        // Cleared after the check, so the flag suppresses the cancel key for exactly one Update.
        disableHotkeysOneFrame = false;
    }
    
    /// <summary>
    /// Hides the dialog but does not fire the Hide event.
    /// This would normally be used when a child dialog becomes active.
    /// By not firing the event the parent dialog remains open.
    /// </summary>
    private void HideTemporary()
    {
        temporaryHidden = true;
        EvtWidgetManager.RemoveWidget(guiWindow);
    }
    
    /// <summary>
    /// Loads all profiles for display on the window.
    /// </summary>
    private void LoadProfiles()
    {
        ClearProfiles();
        
        // Iterates a copy, so the loop is unaffected if Profiles.PlayerProfiles changes meanwhile.
        List<PlayerProfile> loadedProfiles = new List<PlayerProfile>(Profiles.PlayerProfiles);
        
        // Reduces the GUI rebuilds.
        // The last profile to be added has to rebuild before saving the rest
        guiProfileList.autoResize = true;
        
        foreach (PlayerProfile profile in loadedProfiles)
        {
            AddProfileToList(profile);
        }
        
        // Both calls need the buttons to exist already. Profiles.SelectedProfile must be in the
        // list, or SelectProfile dereferences null and SelectListButton throws.
        SelectProfile(Profiles.SelectedProfile);
        SelectListButton(FindButton(Profiles.SelectedProfile));
    }
    
    /// <summary>
    /// Called when one of the profile list buttons is left clicked.
    /// </summary>
    private void ProfileItemClick(IEvtWidget sender, bool value)
    {
        EvtToggle button = sender as EvtToggle;
        
        // The click has already flipped the toggle. While a modal dialog is open it is flipped
        // back, so the visible selection does not change.
        if (disableInput)
        {
            // keep toggles always selected
            button.toggleValue = !button.toggleValue; 
            return;
        }

        // A click that turns a toggle off still reselects it, so the highlighted entry cannot be
        // cleared by clicking it.
        SelectListButton(sender as EvtToggle);
    }
    
    /// <summary>
    /// Called when one of the profile list buttons is double clicked.
    /// </summary>
    private void ProfileItemDoubleClick(IEvtWidget sender)
    {
        EvtToggle button = sender as EvtToggle;
        
        if (disableInput)
        {
            // keep toggles always selected
            button.toggleValue = !button.toggleValue;
            return;
        }
        
        acceptSound.Play();
        SelectProfile(profiles[button].Profile);
        SelectListButton(button);
    }
    
    /// <summary>
    /// Called when the close button is pressed.
    /// </summary>
    private void CloseButtonPressed(IEvtWidget sender)
    {
        if (disableInput)
            return;
        Hide();
    }
    
    /// <summary>
    /// Called when the Create New button is left clicked.
    /// </summary>
    private void CreateNewButtonPressed(IEvtWidget sender)
    {
        if (disableInput)
            return;
        
        if (Profiles.ProfileSlotsLeft <= 0)
        {
            ShowProfileLimitMesage();
            return;
        }
        
        acceptSound.Play();
        // CreateCopyResult runs whether the dialog was accepted or cancelled. Show reloads the
        // list either way, so a new profile appears.
        GUIDialogs.CreateDialog.ShowCreate(CreateCopyResult, true, acceptSound, backSound);
        // Hidden after the child is shown, and without Hide, so Closed is not raised and the
        // parent menu stays open.
        HideTemporary();
    }
    
    /// <summary>
    /// Shows a message telling the player that the maximum profile limit as been reached.
    /// </summary>
    private void ShowProfileLimitMesage()
    {
        // Input stays blocked until MessageDialogDone runs.
        disableInput = true;
        GUIDialogs.MessageDialog.Show(MessageDialogDone, settings.profileLimitReached, settings.profileLimitReachedOK);
    }
    
    /// <summary>
    /// Called when the Load button is left clicked.
    /// </summary>
    private void LoadButtonPressed(IEvtWidget sender)
    {
        if (disableInput)
            return;
        
        acceptSound.Play();
        
        SelectProfile(profiles[currentlySelectedButton].Profile);
        SelectListButton(currentlySelectedButton);
    }
    
    /// <summary>
    /// Called when the copy button is left clicked.
    /// </summary>
    private void CopyButtonPressed(IEvtWidget sender)
    {
        if (disableInput)
            return;
        
        if (Profiles.ProfileSlotsLeft <= 0)
        {
            ShowProfileLimitMesage();
            return;
        }
        
        acceptSound.Play();
        GUIDialogs.CreateDialog.ShowCopy(CreateCopyResult, profiles[currentlySelectedButton].Profile, acceptSound, backSound);
        HideTemporary();
    }
    
    /// <summary>
    /// Called when the delete button is left clicked.
    /// </summary>
    private void DeleteButtonPressed(IEvtWidget sender)
    {
        if (disableInput)
            return;

        // Set before the dialog opens so no other button acts while deletion is pending.
        // DeleteDialogResult clears it for both results.
        disableInput = true;
        
        acceptSound.Play();
        
        PlayerProfile profile = profiles[currentlySelectedButton].Profile;
        GUIDialogs.ConfirmDialog.Show(DeleteDialogResult, String.Format(settings.confirmDelete, profile.Name),
                                      settings.confirmYes, settings.confirmNo, acceptSound, backSound);
    }
    
    /// <summary>
    /// Called when the confirm delete dialog is finished.
    /// </summary>
    private void DeleteDialogResult(ConfirmDialog.Result result)
    {
        if (result == ConfirmDialog.Result.OK)
        {
            // The delete button is disabled while the loaded profile is shown, so this targets a
            // profile other than Profiles.SelectedProfile.
            Profiles.DeleteProfile(profiles[currentlySelectedButton].Profile);
            // Rebuilding discards the deleted entry's toggle and reselects the loaded profile.
            LoadProfiles();
        }
        
        disableInput = false;
    }
    
    /// <summary>
    /// Called when the create dialog is finished.
    /// </summary>
    private void CreateCopyResult(bool accepted)
    {
        // Show reloads the list and clears temporaryHidden.
        disableHotkeysOneFrame = true;
        Show();
    }

    /// <summary>
    /// Called when the message dialog closes.
    /// </summary>
    private void MessageDialogDone()
    {
        disableInput = false;
    }

    /// <summary>
    /// Adds a single profile to the list.
    /// </summary>
    private void AddProfileToList(PlayerProfile profile)
    {
        EvtToggle widget = new EvtToggle();
        // Index is the count before adding, so items are numbered 0, 1, 2... in load order.
        ListItem item = new ListItem(profiles.Count, profile);
        
        widget.content = new GUIContent(profile.Name);
        widget.style = settings.standardListItem;
        Vector2 size = widget.style.CalcSize(widget.content);
        
        // Rows stack by index. With ListItemHeight 30, the third profile (index 2) sits at y = 60.
        // Width fits the name text.
        widget.position = new Rect(0, settings.ListItemHeight * item.Index, size.x, settings.ListItemHeight);
        widget.toggleValue = false;
        widget.ValueChanged += ProfileItemClick;
        widget.DoubleClick += ProfileItemDoubleClick;
        
        guiProfileList.AddWidget(widget);
        profiles.Add(widget, item);
    }

    /// <summary>
    /// Removes all profile buttons from the list.
    /// </summary>
    private void ClearProfiles()
    {
        // Reduces the GUI rebuilds.
        // The last profile to be removed has to rebuild before saving the rest
        guiProfileList.autoResize = false;
        
        foreach (EvtToggle button in profiles.Keys)
        {
            guiProfileList.RemoveWidget(button);
        }
        
        // Cleared after the loop, since removing keys from a Dictionary during its own foreach
        // would throw.
        profiles.Clear();
    }
    
    /// <summary>
    /// Finds the EvtToggle item based on the given player profile.
    /// </summary>
    private EvtToggle FindButton(PlayerProfile profile)
    {
        foreach (KeyValuePair<EvtToggle, ListItem> pair in profiles)
        {
            if (pair.Value.Profile == profile)
                return pair.Key;
        }
        
        // Null means the profile is not listed; callers that dereference the result rely on it
        // being present.
        return null;
    }
    
    /// <summary>
    /// Selects the item on the list that matches has been selected by the player.
    /// </summary>
    private void SelectListButton(EvtToggle buttonToSelect)
    {
        if (buttonToSelect == null)
            throw new ArgumentNullException("buttonToSelect");
        
        if (currentlySelectedButton != null)
        {
            // Only one toggle is on at a time.
            currentlySelectedButton.toggleValue = false;
        }
        
        currentlySelectedButton = buttonToSelect;
        buttonToSelect.toggleValue = true;
        
        ShowProfileInfo(profiles[buttonToSelect].Profile);
    }

    /// <summary>
    /// Displays the info for the specified profile.
    /// </summary>
    private void ShowProfileInfo(PlayerProfile profile)
    {
        if (profile == null)
            throw new ArgumentNullException("profile");
        
        guiProfileViewHeader.content.text = profile.Name;
        SetViewValues(profile.CompletedLevelCount, profile.PickupFoundCount, 0);
        
        // The loaded profile cannot be deleted from this window.
        if (profile == Profiles.SelectedProfile)
        {
            guiDeleteButton.buttonEnabled = false;
        }
        else
        {
            guiDeleteButton.buttonEnabled = true;
        }
    }
    
    /// <summary>
    /// Selects the given profile and displays it on the list.
    /// </summary>
    private void SelectProfile(PlayerProfile profile)
    {
        // Profiles selects by name. The profile must be in the list, or the style assignment below
        // throws.
        Profiles.SelectProfile(profile.Name);
        EvtToggle button = FindButton(profile);
        
        // The previously loaded entry reverts to the standard style.
        if (loadedProfileButton != null)
            loadedProfileButton.style = settings.standardListItem;
        loadedProfileButton = button;
        loadedProfileButton.style = settings.loadedListItem;
    }

    /// <summary>
    /// Displays the values in the value table.
    /// </summary>
    private void SetViewValues(int completedLevels, int pickupsFound, int gold)
    {
        // For example, 3 completed levels of 11 shows "3/11".
        string completedLevelsString = completedLevels + "/" + Profiles.TotalLevelCount;
        string pickupsFoundString = pickupsFound + "/" + Profiles.TotalPickupCount;
        
        // One value per line, matching the rows of guiProfileViewLabels.
        string text = completedLevelsString + "\n" + pickupsFoundString;
        
        guiProfileViewValues.content = new GUIContent(text);
    }

    /// <summary>
    /// Creates all GUI objects and sets up their layout.
    /// </summary>
    private void CreateGUIObjects()
    {
        guiWindow = NewMainMenu.Window(settings.window);

        guiHeader = NewMainMenu.Label(settings.header);

        guiProfileListBackground = NewMainMenu.Label(settings.profileListBackground);
        guiProfileList = NewMainMenu.ScrollView(settings.profileList);

        guiProfileViewBackground = NewMainMenu.Label(settings.profileViewBackground);
        guiProfileViewHeader = NewMainMenu.Label(settings.profileViewHeader);
        guiProfileViewLabels = NewMainMenu.Label(settings.profileViewLabels);
        guiProfileViewValues = NewMainMenu.Label(settings.profileViewValues);

        guiCloseButton = NewMainMenu.Button(settings.closeButton);       
        guiCreateNewButton = NewMainMenu.Button(settings.createNewButton);
        guiLoadButton = NewMainMenu.Button(settings.loadButton);
        guiCopyButton = NewMainMenu.Button(settings.copyButton);
        guiDeleteButton = NewMainMenu.Button(settings.deleteButton);

        guiCloseButton.Pressed += CloseButtonPressed;
        guiCreateNewButton.Pressed += CreateNewButtonPressed;
        guiLoadButton.Pressed += LoadButtonPressed;
        guiCopyButton.Pressed += CopyButtonPressed;
        guiDeleteButton.Pressed += DeleteButtonPressed;

        guiWindow.AddWidget(guiHeader);
        guiWindow.AddWidget(guiProfileListBackground);
        guiWindow.AddWidget(guiProfileViewBackground);

        guiWindow.AddWidget(guiProfileList);

        guiWindow.AddWidget(guiProfileViewHeader);
        guiWindow.AddWidget(guiProfileViewLabels);
        guiWindow.AddWidget(guiProfileViewValues);

        guiWindow.AddWidget(guiCreateNewButton);
        guiWindow.AddWidget(guiLoadButton);
        guiWindow.AddWidget(guiCloseButton);
        guiWindow.AddWidget(guiCopyButton);
        guiWindow.AddWidget(guiDeleteButton);
    }
    
    /// <summary>
    /// Updates the GUI settings.
    /// </summary>
    private void UpdateGUISettings()
    {
        // Runs every frame, so layout follows changes to settings while the window is open.
        VRScreen.UpdateWindow(guiWindow, settings.window);
        VRScreen.UpdateLabel(guiHeader, settings.header);
        VRScreen.UpdateButton(guiCloseButton, settings.closeButton);

        VRScreen.UpdateLabel(guiProfileListBackground, settings.profileListBackground);
        VRScreen.UpdateScrollView(guiProfileList, settings.profileList);

        VRScreen.UpdateButton(guiCreateNewButton, settings.createNewButton);
        VRScreen.UpdateButton(guiLoadButton, settings.loadButton);

        VRScreen.UpdateLabel(guiProfileViewBackground, settings.profileViewBackground);
        VRScreen.UpdateLabel(guiProfileViewHeader, settings.profileViewHeader);
        VRScreen.UpdateLabel(guiProfileViewLabels, settings.profileViewLabels);
        VRScreen.UpdateLabel(guiProfileViewValues, settings.profileViewValues);

        VRScreen.UpdateButton(guiCopyButton, settings.copyButton);
        VRScreen.UpdateButton(guiDeleteButton, settings.deleteButton);

        // Row positions are recomputed each frame so a changed ListItemHeight applies. The x
        // position and width are kept.
        foreach (KeyValuePair<EvtToggle, ListItem> pair in profiles)
        {
            pair.Key.position = new Rect(pair.Key.position.x, settings.ListItemHeight * pair.Value.Index,
                                         pair.Key.position.width, settings.ListItemHeight);
        }
    }
}

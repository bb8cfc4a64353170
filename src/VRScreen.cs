using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

public class VRScreen : MonoBehaviour
{
    public const string CustomLevelFolderName = "Levels\\";

    public NewMainMenu mainMenu;

    /// <summary> The VR missions. </summary>
    public VRMissions missions;

    /// <summary> The ship selection screen. </summary>
    public ShipSelectionScreen shipSelectionScreen;

    /// <summary> The accept sound. </summary>
    public Sound acceptSound;

    /// <summary> The back sound. </summary>
    public Sound backSound;

    /// <summary> The select sound. </summary>
    public Sound selectSound;

    /// <summary> True if this menu is in use. </summary>
    bool inUse = false;

    /// <summary> True to skip input one frame. </summary>
    bool skipInputOneFrame = false;

    /// <summary> The window. </summary>
    EvtWindow guiWindow;

    /// <summary> The window title. </summary>
    EvtLabel guiWindowTitle;

    /// <summary> The level list background. </summary>
    EvtLabel guiLevelListBackground;

    /// <summary> Gui list of levels. </summary>
    EvtScrollview guiLevelList;

    /// <summary> Gui info for the level. </summary>
    EvtLabel guiLevelInfoBackground;

    /// <summary> The level information title. </summary>
    EvtLabel guiLevelInfoTitle;

    /// <summary> Information describing the level. </summary>
    EvtLabel guiLevelInfoDescription;

    /// <summary> The level information ship parts. </summary>
    EvtLabel guiLevelInfoShipParts;

    /// <summary> The level information ship parts value. </summary>
    EvtLabel guiLevelInfoShipPartsValue;

    /// <summary> The level information best time. </summary>
    EvtLabel guiLevelInfoBestTime;

    /// <summary> The level information best time value. </summary>
    EvtLabel guiLevelInfoBestTimeValue;

    /// <summary> The silver medal. </summary>
    EvtLabel guiSilverMedal;

    /// <summary> The gold medal. </summary>
    EvtLabel guiGoldMedal;

    /// <summary> The awarded medal. </summary>
    EvtLabel guiAwardedMedal;

    /// <summary> The silver medal time. </summary>
    EvtLabel guiSilverMedalTime;

    /// <summary> The gold medal time. </summary>
    EvtLabel guiGoldMedalTime;

    /// <summary> The back button. </summary>
    EvtButton guiBackButton;

    /// <summary> The play button. </summary>
    EvtButton guiPlayButton;

    /// <summary> The use timer toggle. </summary>
    EvtToggle guiUseTimer;

    /// <summary> The editor button. </summary>
    EvtButton guiEditorButton;

    /// <summary> The missions levels. </summary>
    List<EvtToggle> guiMissionItems;
    
    /// <summary> The selected mission item. </summary>
    MissionItem selectedMissionItem = null;

    /// <summary> True if the up key was already released. </summary>
    bool upKeyReleased   = true;

    /// <summary> True if the down key is already released. </summary>
    bool downKeyReleased = true;

    /// <summary> True if the level selection has changed. </summary>
    bool selectionChanged = false;

    private VRDisabledNotice DisabledNotice = new VRDisabledNotice();
    private bool DisableVRMenu               = false;
    public GUISVRNotice_LanguageSwitcher DisabledNoticeSettingsLS;

    /// <summary> Gets the GUI settings for the VR screen. </summary>
    /// <value> The settings. </value>
    private GUISVR settings
    {
        get
        {
            // This is read through mainMenu on every access rather than cached, so each
            // UpdateGUIData applies whatever the main menu currently holds.
            return mainMenu.vrScreenDataLS;
        }
    }
    
    /// <summary> Gets the GUI selected mission item. </summary>
    /// <value> The GUI selected mission item. </value>
    private EvtToggle guiSelectedMissionItem
    {
        get
        {
            // Requires a selected item whose Index was set by RepositionMissionItem; while Index
            // is still -1 the lookup throws.
            return guiMissionItems[selectedMissionItem.Index];
        }
    }

    /// <summary> Gets a value indicating whether the child dialog open. </summary>
    /// <value> true if child dialog open, false if not. </value>
    bool childDialogOpen
    {
        get
        {
            return shipSelectionScreen.InUse;
        }
    }

    /// <summary> Gets a value indicating whether this object is active. </summary>
    /// <value> true if this object is active, false if not. </value>
    public bool IsActive
    {
        get
        {
            return inUse;
        }
    }

    /// <summary> Shows this object. </summary>
    public void Show()
    {
        // Order matters. ResetState computes DisableVRMenu, which the notice check,
        // CreateGUIObjects and CreateMissionItem all read. The labels and list must exist before
        // FindAllLevels fills the list and selects the first level.
        missions.Initialize();
        
        ResetState();

        if (DisableVRMenu)
        {
            DisabledNotice.Settings = DisabledNoticeSettingsLS;
            DisabledNotice.Show();
        }

        CreateGUIObjects();
        FindAllLevels();
        UpdateGUIData();

        EvtWidgetManager.AddWidget(guiWindow);
    }

    /// <summary> Hides this object. </summary>
    public void Hide()
    {
        inUse = false;
        // After the state change, Update returns early, so this screen stops reading input.
        mainMenu.SetState(NewMainMenu.MenuState.Main);

        EvtWidgetManager.RemoveWidget(guiWindow);

        // Clear the current mission data.
        LevelMetaData.CurrentMissionData = null;

        if (DisableVRMenu)
        {
            DisabledNotice.Hide();
        }
    }

    /// <summary> Closes the window. </summary>
    void CloseWindow()
    {
        backSound.Play();
        Hide();
    }

    /// <summary> Initializes this object. </summary>
    void Start()
    {
        upKeyReleased   = true;
        downKeyReleased = true;

        missions.Initialize();
    }

    /// <summary> Updates this object. </summary>
    void Update()
    {
        // Update runs every frame, but it only acts while the main menu is in the VR state.
        if (mainMenu.CurrentState != NewMainMenu.MenuState.VR)
        {
            return;
        }

        HandleInput();
        // Layout is re-applied every frame, so edits to the settings take effect live.
        UpdateGUIData();

        // Avoid adjusting the scroll position in OnGUI and thus
        // asking the list of levels twice in a row.
        if(selectionChanged)
        {
            AdjustScrollPosition();

            selectionChanged = false;
        }

        if (DisabledNotice.IsShowing)
        {
            DisabledNotice.UpdateGUIData();
        }
    }

    /// <summary> Handles the input. </summary>
    void HandleInput()
    {
        // While ship selection is open, input is ignored, and one more frame is skipped after it
        // closes, so the key that closed it is not read again here.
        if (childDialogOpen)
        {
            skipInputOneFrame = true;
            return;
        }

        if (skipInputOneFrame)
        {
            skipInputOneFrame = false;
            return;
        }

        // Each press moves the selection once; holding the axis does not repeat, and it must drop
        // to 0 or below before the next move.
        if (Input.GetAxis("MenuUp") > 0)
        {
            if (upKeyReleased)
            {
                MoveSelectionUp();
                upKeyReleased = false;
            }
        }
        else
        {
            upKeyReleased = true;
        }

        if (Input.GetAxis("MenuDown") > 0)
        {
            if (downKeyReleased)
            {
                MoveSelectionDown();
                downKeyReleased = false;
            }
        }
        else
        {
            downKeyReleased = true;
        }

        // Accept is ignored while the menu is disabled, matching the disabled play button and the
        // double-click check.
        if (Input.GetButtonDown("MenuAccept") && DisableVRMenu == false)
        {
            ShowShipSelection();
        }

        if (Input.GetButtonDown("MenuCancel"))
        {
            CloseWindow();
        }
    }

    /// <summary> Resets the state. </summary>
    private void ResetState()
    {
        inUse = true;
        // Skip input at the first frame to avoid detecting 
        // the key that caused the event that showed the screen.
        skipInputOneFrame = true;
        selectedMissionItem = null;

        // Recomputed on every Show, so campaign progress made since the last visit is reflected.
        DisableVRMenu = (Demo.IsDemo || !Profiles.IsCampainLevelCompleted(4));
    }

    /// <summary> Creates the GUI objects. </summary>
    private void CreateGUIObjects()
    {
        guiWindow              = NewMainMenu.Window(settings.Window);
        guiWindowTitle         = NewMainMenu.Label(settings.Title);
        guiLevelListBackground = NewMainMenu.Label(settings.LevelListBackground);
        guiLevelList           = NewMainMenu.ScrollView(settings.LevelList);

        guiLevelInfoBackground      = NewMainMenu.Label(settings.LevelInfoBackground);
        guiLevelInfoTitle           = NewMainMenu.Label(settings.LevelInfoTitle);
        guiLevelInfoDescription     = NewMainMenu.Label(settings.LevelInfoDescription);
        guiLevelInfoShipParts       = NewMainMenu.Label(settings.LevelInfoShipParts);
        guiLevelInfoShipPartsValue  = NewMainMenu.Label(settings.LevelInfoShipPartsValue);
        guiLevelInfoBestTime        = NewMainMenu.Label(settings.LevelInfoBestTime);
        guiLevelInfoBestTimeValue   = NewMainMenu.Label(settings.LevelInfoBestTimeValue);

        guiSilverMedal         = NewMainMenu.Label(settings.SilverMedal);
        guiGoldMedal           = NewMainMenu.Label(settings.GoldMedal);
        guiAwardedMedal        = NewMainMenu.Label(settings.AwardedMedal);
        guiSilverMedalTime     = NewMainMenu.Label(settings.SilverMedalTime);
        guiGoldMedalTime       = NewMainMenu.Label(settings.GoldMedalTime);

        guiBackButton          = NewMainMenu.Button(settings.BackButton);
        guiPlayButton          = NewMainMenu.Button(settings.PlayButton);
        guiEditorButton        = NewMainMenu.Button(settings.EditorButton);

        guiUseTimer            = NewMainMenu.Toggle(settings.UseTimer);

        // The disabled style is looked up by name in the play button's skin; GUISkin.FindStyle
        // returns null if the skin has no such style.
        if (DisableVRMenu == true)
        {
            GUIStyle style = settings.PlayButton.Style.Skin.FindStyle("ButtonPlayDisabled");
            guiPlayButton.disabledStyle = style;
            guiPlayButton.buttonEnabled = false;
        }

        // Widgets are new on every Show, so each handler is subscribed once per widget.
        guiBackButton.Pressed          += BackButtonPressed;
        guiPlayButton.Pressed          += PlayButtonPressed;
        guiEditorButton.Pressed        += EditorButtonPressed;
        guiUseTimer.ValueChanged       += OnUseTimerValueChanged;

        guiSilverMedal.content.image    = settings.SmallSilverMedal;
        guiGoldMedal.content.image      = settings.SmallGoldMedal;

        guiWindow.AddWidget(guiWindowTitle);
        guiWindow.AddWidget(guiLevelListBackground);

        guiWindow.AddWidget(guiLevelInfoBackground);

        guiWindow.AddWidget(guiLevelList);

        guiWindow.AddWidget(guiLevelInfoTitle);
        guiWindow.AddWidget(guiLevelInfoDescription);
        guiWindow.AddWidget(guiLevelInfoShipParts);
        guiWindow.AddWidget(guiLevelInfoShipPartsValue);
        guiWindow.AddWidget(guiLevelInfoBestTime);
        guiWindow.AddWidget(guiLevelInfoBestTimeValue);

        guiWindow.AddWidget(guiSilverMedal);
        guiWindow.AddWidget(guiGoldMedal);
        guiWindow.AddWidget(guiAwardedMedal);
        guiWindow.AddWidget(guiSilverMedalTime);
        guiWindow.AddWidget(guiGoldMedalTime);

        guiWindow.AddWidget(guiBackButton);
        guiWindow.AddWidget(guiPlayButton);
        guiWindow.AddWidget(guiEditorButton);
        guiWindow.AddWidget(guiUseTimer);

        guiUseTimer.toggleValue = Profiles.UseTimer();
        guiUseTimer.CheckSound  = selectSound;
        guiUseTimer.UnCheckSound  = backSound;
    }

    /// <summary> Back button pressed. </summary>
    /// <param name="sender"> Source of the event. </param>
    void BackButtonPressed(IEvtWidget sender)
    {
        CloseWindow();
    }

    /// <summary> Play button pressed. </summary>
    /// <param name="sender"> Source of the event. </param>
    void PlayButtonPressed(IEvtWidget sender)
    {
        if (DisableVRMenu == false)
        {
            ShowShipSelection();
        }
    }

    /// <summary> Editor button pressed. </summary>
    /// <param name="sender"> Source of the event. </param>
    void EditorButtonPressed(IEvtWidget sender)
    {
        StartEditor();
    }

    /// <summary> Executes the use timer value changed action. </summary>
    /// <param name="sender"> Source of the event. </param>
    /// <param name="value">  The value. </param>
    void OnUseTimerValueChanged(IEvtWidget sender, bool value)
    {
        Profiles.UseTimer(value);

        // The choice is stored in the profile and also applied to the timer at once.
        GameTimer.Visible = value;
    }

    /// <summary> Updates the GUI data. </summary>
    void UpdateGUIData()
    {
        UpdateWindow(guiWindow, settings.Window);
        UpdateLabel(guiWindowTitle, settings.Title);
        UpdateLabel(guiLevelListBackground, settings.LevelListBackground);
        UpdateScrollView(guiLevelList, settings.LevelList);

        UpdateLabel(guiLevelInfoBackground, settings.LevelInfoBackground);
        // The info labels are placed relative to the info background, so the background must be
        // updated first, as on the line above.
        UpdateLabel(guiLevelInfoTitle, settings.LevelInfoTitle,
                    guiLevelInfoBackground.position);
        UpdateLabel(guiLevelInfoDescription, settings.LevelInfoDescription,
                    guiLevelInfoBackground.position);
        UpdateLabel(guiLevelInfoShipParts, settings.LevelInfoShipParts,
                    guiLevelInfoBackground.position);
        UpdateLabel(guiLevelInfoShipPartsValue, settings.LevelInfoShipPartsValue,
                    guiLevelInfoBackground.position);
        UpdateLabel(guiLevelInfoBestTime, settings.LevelInfoBestTime,
                    guiLevelInfoBackground.position);
        UpdateLabel(guiLevelInfoBestTimeValue, settings.LevelInfoBestTimeValue,
                    guiLevelInfoBackground.position);

        UpdateLabel(guiSilverMedal, settings.SilverMedal);
        UpdateLabel(guiGoldMedal,   settings.GoldMedal);
        UpdateLabel(guiAwardedMedal, settings.AwardedMedal);
        UpdateLabel(guiSilverMedalTime, settings.SilverMedalTime);
        UpdateLabel(guiGoldMedalTime,   settings.GoldMedalTime);

        UpdateButton(guiBackButton, settings.BackButton);
        UpdateButton(guiPlayButton, settings.PlayButton);
        UpdateButton(guiEditorButton, settings.EditorButton);
        UpdateToggle(guiUseTimer, settings.UseTimer);
    }

    /// <summary> Updates the window. </summary>
    /// <param name="window"> The window. </param>
    /// <param name="setup">  The setup. </param>
    public static void UpdateWindow(EvtWindow window, GUIWindowSetup setup)
    {
        window.position     = NewMainMenu.Position(setup.Position);
        window.WindowStyle  = setup.Style;
        window.TitleContent = NewMainMenu.Content(setup.Content);
        window.Movable      = setup.Movable;
    }

    /// <summary> Updates the scroll view. </summary>
    /// <param name="scrollView"> The scroll view. </param>
    /// <param name="setup">      The setup. </param>
    public static void UpdateScrollView(EvtScrollview scrollView, GUIScrollViewSetup setup)
    {
        scrollView.alwaysShowHorizontal  = setup.AlwaysHorizontal;
        scrollView.alwaysShowVertical    = setup.AlwaysVertical;
        scrollView.autoResize            = setup.AutoResize;

        // With auto-resize on, the content rectangle is left to the scroll view and the configured
        // one is ignored.
        if (scrollView.autoResize == false)
        {
            scrollView.contentRect = NewMainMenu.Position(setup.ContentPosition);
        }

        scrollView.position        = NewMainMenu.Position(setup.Position);

        scrollView.verticalScrollbar    = setup.VerticalScrollbarStyle;
        scrollView.horizontalScrollbar  = setup.HorizontalScrollbarStyle;
    }

    /// <summary> Updates the label. </summary>
    /// <param name="label"> The label. </param>
    /// <param name="setup"> The setup. </param>
    public static void UpdateLabel(EvtLabel label, GUIBaseSetup setup)
    {
        // Only the parent's x and y are used, so this rectangle adds no offset.
        UpdateLabel(label, setup, new Rect(0, 0, 1, 1));
    }

    /// <summary> Updates the label. </summary>
    /// <param name="label">  The label. </param>
    /// <param name="setup">  The setup. </param>
    /// <param name="parent"> The parent. </param>
    public static void UpdateLabel(EvtLabel label, GUIBaseSetup setup, Rect parent)
    {
        // The parent's x and y are added and its size is ignored; for example, a position of (10,
        // 20) in a parent at (300, 50) gives (310, 70).
        Rect position  = NewMainMenu.Position(setup.Position);
        position.x    += parent.x;
        position.y    += parent.y;

        label.position = position;
        label.style    = setup.Style;
    }

    /// <summary> Updates the text field. </summary>
    /// <param name="field"> The field. </param>
    /// <param name="setup"> The setup. </param>
    public static void UpdateTextField(EvtTextField field, GUIBaseSetup setup)
    {
        Rect position    = NewMainMenu.Position(setup.Position);

        field.position = position;
        field.style    = setup.Style;

    }

    /// <summary> Updates the button. </summary>
    /// <param name="button"> The button. </param>
    /// <param name="setup">  The setup. </param>
    public static void UpdateButton(EvtButton button, GUIBaseSetup setup)
    {       
        button.content      = NewMainMenu.Content(setup.Content);
        button.position     = NewMainMenu.Position(setup.Position);
        button.enabledStyle = setup.Style;
    }

    /// <summary> Updates the button. </summary>
    /// <param name="button"> The button. </param>
    /// <param name="setup">  The setup. </param>
    public static void UpdateButton(EvtButton button, GUIButtonSetup setup)
    {
        button.content       = NewMainMenu.Content(setup.Content);
        button.position      = NewMainMenu.Position(setup.Position);
        button.enabledStyle  = setup.EnabledStyle;
        button.disabledStyle = setup.DisabledStyle;
    }

    /// <summary> Updates the toggle. </summary>
    /// <param name="toggle"> The toggle. </param>
    /// <param name="setup">  The setup. </param>
    public static void UpdateToggle(EvtToggle toggle, GUIBaseSetup setup)
    {
        toggle.style    = setup.Style;
        toggle.content  = NewMainMenu.Content(setup.Content);
        toggle.position = NewMainMenu.Position(setup.Position);
    }

    /// <summary> Searches for all levels. </summary>
    private void FindAllLevels()
    {
        // The list is rebuilt on every Show, so newly added custom level files appear.
        guiMissionItems = new List<EvtToggle>();

        LoadVRLevels();

        // The comparer reads VRMetaData.sortID, so only the VR levels are sorted. Custom levels
        // are appended afterwards in the order Directory.GetFiles returns them, which it does not
        // guarantee.
        VRMissionComparer comparer = new VRMissionComparer();
        guiMissionItems.Sort(comparer);
        LoadCustomLevels();

        // Index is assigned only here, after sorting, so it matches the final list position.
        for (int i = 0; i < guiMissionItems.Count; i++)
        {
            RepositionMissionItem(guiMissionItems[i], i);
        }

        // Selects the first item without a sound; this requires at least one level, since index 0
        // is read directly.
        SelectMission(0, false);
    }

    private void LoadVRLevels()
    {
        foreach (VRMetaData missionData in VRMetaData.Enumerate())
        {
            guiMissionItems.Add(CreateMissionItem(missionData));
        }
    }

    private void LoadCustomLevels()
    {
        // A missing folder just means there are no custom levels.
        if (Directory.Exists(CustomLevelMetaData.LevelsFolder) == false)
        {
            return;
        }

        // Only files directly in the folder are listed; subfolders are not searched.
        string[] files = Directory.GetFiles(CustomLevelMetaData.LevelsFolder,
                                            "*.BobEd",
                                            SearchOption.TopDirectoryOnly);

        foreach (string file in files)
        {
            CustomLevelMetaData data = CustomLevelMetaData.LoadFromFile(file);

            guiMissionItems.Add(CreateMissionItem(data));
        }
    }

    /// <summary>
    /// This is stored in each toggle's Tag to link the widget to its level data and to its position
    /// in guiMissionItems.
    /// </summary>
    private class MissionItem
    {   
        private LevelMetaData data;
        public int Index;

        public MissionItem(LevelMetaData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data", "data is null.");
            }

            this.data = data;

            // Stays -1 until RepositionMissionItem places the item in the list.
            this.Index = -1;
        }

        /// <summary> Gets the data. </summary>
        /// <value> The data. </value>
        public LevelMetaData Data
        {
            get
            {
                return data;
            }
        }

        /// <summary> Gets a value indicating whether this item describes a custom level. </summary>
        /// <value> true if this item describes a custom level, false if not. </value>
        public bool IsCustomLevel
        {
            get
            {
                return data.IsCustomLevel;
            }
        }
    }

    private EvtToggle CreateMissionItem(LevelMetaData missionData)
    {
        EvtToggle toggle = new EvtToggle();

        // The style is fixed when the item is created, so DisableVRMenu must already be computed.
        if (DisableVRMenu == false)
        {
            toggle.style = settings.LevelListItem.GUIStyle;
        }
        else
        {
            toggle.style = settings.LevelListItemDisabled.GUIStyle;
        }

        toggle.content      = new GUIContent(missionData.DisplayName);
        toggle.Tag          = new MissionItem(missionData);
        toggle.ValueChanged += MissionItemValueChanged;
        toggle.DoubleClick  += MissionItemDoubleClick;

        return toggle;
    }

    private void RepositionMissionItem(EvtToggle guiItem, int index)
    {
        // The width follows the item's text, and the rows are evenly spaced. For example, with a
        // height of 30 and an offset of 5, index 3 sits at y = 105.
        Vector2 askedSize = guiItem.style.CalcSize(guiItem.content);
               
        Rect newPosition = new Rect(0,
                                    (settings.LevelListItemHeight + settings.LevelListItemOffset) * index,
                                    askedSize.x,
                                    settings.LevelListItemHeight);

        guiItem.position = newPosition;
        ((MissionItem) guiItem.Tag).Index = index;

        guiLevelList.AddWidget(guiItem);
    }

    /// <summary> Misson item value changed. </summary>
    /// <param name="sender"> Source of the event. </param>
    /// <param name="value">  The value. </param>
    private void MissionItemValueChanged(IEvtWidget sender, bool value)
    {        
        // Clicks on the list are ignored while ship selection is open.
        if (childDialogOpen)
        {
            return;
        }

        EvtToggle guiItem = sender as EvtToggle;
        MissionItem item  = guiItem.Tag as MissionItem;

        SelectMission(item.Index, true);
    }

    private void MissionItemDoubleClick(IEvtWidget sender)
    {
        if (childDialogOpen || DisableVRMenu)
        {
            return;
        }

        EvtToggle guiItem = sender as EvtToggle;
        MissionItem item = guiItem.Tag as MissionItem;

        // No select sound here, because ShowShipSelection plays the accept sound.
        SelectMission(item.Index, false);
        ShowShipSelection();
    }

    /// <summary> Select mission. </summary>
    /// <param name="index">     Zero-based index of the. </param>
    /// <param name="playSound"> True to play sound. </param>
    private void SelectMission(int index, bool playSound)
    {
        EvtToggle     guiItem = guiMissionItems[index];
        MissionItem   item    = guiItem.Tag as MissionItem;

        // This is set before the same-item check, so clicking the selected toggle (which unchecks
        // it) leaves it checked.
        guiItem.toggleValue = true;

        if (selectedMissionItem != null)
        {
            // Reselecting the current item changes nothing and plays no sound.
            if (guiSelectedMissionItem == guiItem)
            {
                return;
            }

            guiSelectedMissionItem.toggleValue = false;
        }

        SetupLevelInfo(item.Data);

        selectedMissionItem = item;
        selectionChanged = true;

        if (playSound == true)
        {
            selectSound.Play();
        }
    }

    /// <summary> Sets up the level information. </summary>
    /// <param name="data"> The mission data. </param>
    private void SetupLevelInfo(LevelMetaData data)
    {
        guiLevelInfoTitle.content          = new GUIContent(data.DisplayName);
        guiLevelInfoDescription.content    = new GUIContent(data.Description);
        guiLevelInfoShipParts.content      = new GUIContent(VRMissions.MissionsText.LevelInfoShipParts);
        guiLevelInfoBestTime.content       = new GUIContent(VRMissions.MissionsText.LevelInfoBestTime);
        guiLevelInfoShipPartsValue.content = new GUIContent(data.GetAvailablePartsName());

        // A non-custom level with a negative MissionID shows no medals or times; custom levels
        // always show them.
        if (data.MissionID < 0 && data.IsCustomLevel == false)
        {
            HideMedalsAndTime();
        }
        else
        {
            SetupMedalsAndTime(data);
        }
    }

    private void HideMedalsAndTime()
    {
        guiAwardedMedal.enabled         = false;
        guiSilverMedalTime.enabled      = false;
        guiGoldMedalTime.enabled        = false;
        guiLevelInfoBestTime.enabled    = false;
        guiLevelInfoBestTimeValue.enabled = false;
        guiSilverMedal.enabled          = false;
        guiGoldMedal.enabled            = false;
    }

    /// <summary> Setup medals and time. </summary>
    /// <param name="data"> The mission data. </param>
    private void SetupMedalsAndTime(LevelMetaData data)
    {
        // This stays zero when the level is not completed; SetupMedals then ignores it.
        TimeSpan bestTime = TimeSpan.Zero;
        bool     completed;

        if (data.IsCustomLevel == true)
        {
            completed = Profiles.IsCustomVRLevelCompleted(data.SceneName);

            if (completed == true)
            {
                bestTime = Profiles.GetBestTimeCustomVR(data.SceneName);
            }
        }
        else
        {
            completed = Profiles.IsVRLevelCompleted(data.MissionID);

            if (completed == true)
            {
                bestTime = Profiles.GetBestTimeVR(data.MissionID);
            }
        }
        
        SetupMedals(data.SilverTime, data.GoldTime, bestTime, completed);

        guiAwardedMedal.enabled             = true;
        guiSilverMedalTime.enabled          = true;
        guiGoldMedalTime.enabled            = true;
        guiLevelInfoBestTime.enabled        = true;
        guiLevelInfoBestTimeValue.enabled   = true;
        guiSilverMedal.enabled              = true;
        guiGoldMedal.enabled                = true;
    }

    /// <summary> Setup medals. </summary>
    /// <param name="silverTime">     The silver time. </param>
    /// <param name="goldTime">       The gold time. </param>
    /// <param name="bestTime">       The best time. </param>
    /// <param name="isLevelCompleted"></param>
    private void SetupMedals(TimeSpan silverTime, TimeSpan goldTime,
                             TimeSpan bestTime, bool isLevelCompleted)
    {
        string bestTimeText;

        if (isLevelCompleted)
        {
            // Show the time as soon as the level was completed - this means showing even the worst times.
            bestTimeText = Utility.FormatTime(bestTime);

            // Lower times are better, and a tie earns the medal. Gold is tested first; for
            // example, with gold at 1:00 and silver at 1:30, a best time of 1:15 earns silver.
            if (bestTime <= goldTime)
            {
                guiAwardedMedal.content.image = settings.SmallGoldMedal;
            }
            else if (bestTime <= silverTime)
            {
                guiAwardedMedal.content.image = settings.SmallSilverMedal;
            }
            else
            {
                guiAwardedMedal.content.image = null;
            }

        }
        else
        {
            bestTimeText = VRMissions.MissionsText.NotCompletedText;
            guiAwardedMedal.content.image = null;
        }

        guiSilverMedalTime.content.text = Utility.FormatTime(silverTime);
        guiGoldMedalTime.content.text = Utility.FormatTime(goldTime);

        guiLevelInfoBestTimeValue.content = new GUIContent(bestTimeText);
    }

    /// <summary>
    /// Adjust scroll position to make the selected item visible. Not cheap, called only when the 
    /// selection changes.
    /// </summary>
    private void AdjustScrollPosition()
    {
        if (selectedMissionItem == null)
        {
            throw new InvalidOperationException("Can't adjust scroll position when no object is selected.");
        }

        Vector2 scrollPosition = guiLevelList.scrollPosition;
        float height = guiLevelList.height;
        float top = scrollPosition.y;
        float bottom = scrollPosition.y + height;
        Rect itemPosition = guiSelectedMissionItem.position;
        
        // Scrolls only as far as needed. For example, a view 200 high scrolled to 100 shows 100 to
        // 300; an item at y = 320 that is 30 high scrolls the view to 150.
        if (itemPosition.y < top)
        {
            scrollPosition.y = itemPosition.y;
        }
        else if (itemPosition.y + itemPosition.height > bottom)
        {
            scrollPosition.y = itemPosition.y + itemPosition.height - height;
        }

        guiLevelList.scrollPosition = scrollPosition;
    }

    /// <summary> Shows the ship selection. </summary>
    private void ShowShipSelection()
    {
        if (selectedMissionItem == null)
        {
            throw new InvalidOperationException("Can't select a ship when no mission object is selected.");
        }

        acceptSound.Play();

        // The window is re-enabled only on cancel; on a confirmed selection the mission loads
        // instead.
        guiWindow.enabled = false;

        // Hide sets this back to null.
        LevelMetaData.CurrentMissionData = selectedMissionItem.Data;
        CreateCustomModules(selectedMissionItem);

        shipSelectionScreen.Show(OnShipSelected, OnShipSelectionCanceled, false);
    }

    /// <summary> Executes the ship selected action. </summary>
    /// <param name="blueprint"> The blueprint. </param>
    private void OnShipSelected(ShipBlueprint blueprint)
    {
        LoadSelectedMission();
    }

    /// <summary> Executes the ship selection canceled action. </summary>
    private void OnShipSelectionCanceled()
    {
        guiWindow.enabled = true;
    }

    /// <summary> Loads the selected mission. </summary>
    private void LoadSelectedMission()
    {
        if (selectedMissionItem == null)
        {
            throw new InvalidOperationException("Can't start a mission when no object is selected.");
        }

        // Rebuilt again before loading; this relies on the clear inside CreateCustomModules so
        // modules are not added twice.
        CreateCustomModules(selectedMissionItem);

        GameTimer.Visible = Profiles.UseTimer();

        VRLoadingScreen.ShowIntro(selectedMissionItem.Data);
    }

    /// <summary> Creates the custom modules. </summary>
    private void CreateCustomModules(MissionItem missionItem)
    {
        if (missionItem == null)
        {
            throw new ArgumentNullException("missionItem", "missionItem is null.");
        }

        // The mode is set for every level, but the custom module list is rebuilt only in Custom
        // mode and is otherwise left as it was.
        Profiles.ModuleTracker.Mode = missionItem.Data.AvailableParts;

        if (missionItem.Data.AvailableParts == ShipParts.Custom)
        {
            // Clearing first lets this run repeatedly for the same mission without duplicating
            // modules.
            Profiles.ModuleTracker.ClearCustomModules();

            foreach (CustomModule mod in missionItem.Data.CustomModules)
            {
                ShipModuleBlueprint blueprint = new ShipModuleBlueprint("Standard", mod.Name);
                ShipModuleSB module = blueprint.CreateShipBuilderModule(Profiles.ModuleTrackerFolder.transform);
                // Each module is parented to the tracker folder and placed at its origin.
                module.transform.localPosition = Vector3.zero;

                Profiles.ModuleTracker.AddCustomModule(module, mod.Count);
            }
        }
    }

    /// <summary> Moves the selection up. </summary>
    private void MoveSelectionUp()
    {
        // Moving up from the first item wraps to the last; moving down from the last wraps to the
        // first.
        if (selectedMissionItem.Index == 0)
        {
            SelectMission(guiMissionItems.Count - 1, true);
        }
        else
        {
            SelectMission(selectedMissionItem.Index - 1, true);
        }
    }

    /// <summary> Moves the selection down. </summary>
    private void MoveSelectionDown()
    {
        if (selectedMissionItem.Index == guiMissionItems.Count - 1)
        {
            SelectMission(0, true);
        }
        else
        {
            SelectMission(selectedMissionItem.Index + 1, true);
        }
    }

    /// <summary> Starts the editor. </summary>
    private void StartEditor()
    {
        const string EditorSceneName = "Ed";
        
        // Loads the scene by name, replacing the current one; the scene must be in the build.
        Application.LoadLevel(EditorSceneName);
    }

    /// <summary> A VR mission comparer. </summary>
    private class VRMissionComparer : IComparer<EvtToggle>
    {
        public int Compare(EvtToggle x, EvtToggle y)
        {
            MissionItem xItem   = x.Tag as MissionItem;
            MissionItem yItem   = y.Tag as MissionItem;

            VRMetaData xMission = xItem.Data as VRMetaData;
            VRMetaData yMission = yItem.Data as VRMetaData;

            // Sorts by ascending sortID. List.Sort is not stable, so missions with equal sortIDs
            // may come out in any order.
            if (xMission.sortID < yMission.sortID)
            {
                return -1;
            }
            else if (xMission.sortID > yMission.sortID)
            {
                return 1;
            }

            return 0;
        }
    }
}

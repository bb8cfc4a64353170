/*
 * Runs a Unity main menu as a state machine driven by MenuState. SetState eases the main camera
 * toward a named scene locator and shows only the widgets for the new state, after HideAll
 * switches every other screen off. Start copies the inspector language-switcher setups into screen
 * setups, builds widgets from them, loads persisted settings from PlayerPrefs, registers the
 * widgets with EvtWidgetManager and binds their events. Each frame Update polls the accept and
 * cancel buttons, updates and repositions the widgets for the current aspect ratio, advances the
 * camera transition and the fade, and loads the next scene once a fade-out completes. Choosing a
 * level runs through PrepareLevel (details panel), SelectShipForLevel (optional ship choice) and
 * the LoadLevel coroutine.
 */
using System;
using System.Collections;
using ManagedSteam;
using System.Collections.Generic;
using UnityEngine;
using Resolution = UnityEngine.Resolution;

public class NewMainMenu : MonoBehaviour
{
    #region Transition Variables
    /// <summary>
    /// Scene build index that Update passes to Application.LoadLevel once the fade-out alpha
    /// reaches 1; GotoLevel sets it.
    /// </summary>
    private int       mNextLevel;
    /// <summary>
    /// True while Update is interpolating the camera from the start pose to the end pose. SetState
    /// sets it and Update clears it when the timer reaches 1.
    /// </summary>
    private bool      mInTransition;
    /// <summary>
    /// Normalized progress from 0 to 1, used as the Lerp and Slerp parameter for the camera and as
    /// the source of the GUI tint alpha.
    /// </summary>
    private float     mTransitionTimer;
    /// <summary>
    /// Seconds a normal transition takes: each frame adds deltaTime / mTransitionTime, so 0.5 s at
    /// 60 fps adds about 0.033 per frame and ends after about 30 frames.
    /// </summary>
    public float      mTransitionTime;
    /// <summary>
    /// Selects SmoothDamp easing instead of linear progress. SetState always clears it, so only the
    /// two-argument SetState overload turns it on.
    /// </summary>
    private bool      mTransitionSlow;
    /// <summary>
    /// Tint applied to GUI.color in OnGUI. SetState zeroes its alpha and Update raises it with the
    /// timer, so a new screen's widgets fade in while the camera travels.
    /// </summary>
    private Color     mTransitionColor;
    /// <summary>
    /// Velocity that SmoothDamp reads and writes by ref. It is reset to 0 when a transition ends,
    /// so the next slow transition starts from rest.
    /// </summary>
    private float     mTransitionSlowSpeed;
    /// <summary>
    /// Smoothing time handed to SmoothDamp for slow transitions; a larger value makes the ease-in
    /// longer.
    /// </summary>
    public float      mTransitionSlowTime;
    /// <summary>
    /// Camera poses that a transition interpolates between. Start is read from the camera in
    /// SetState; end comes from the locator object for the new state.
    /// </summary>
    private Vector3   mTransitionStartPos;
    private Vector3   mTransitionEndPos;
    private Quaternion mTransitionStartRot;
    private Quaternion mTransitionEndRot;
    /// <summary>
    /// Only the alpha of this color is used: it holds the fade amount, where 1 is fully faded.
    /// Update decides from it when a fade-in stops and when the next scene loads.
    /// </summary>
    private Color      mFadeColor;
    /// <summary>
    /// Seconds for a full fade; alpha moves by deltaTime / mFadeTime each frame in Update.
    /// </summary>
    private float     mFadeTime;
    /// <summary>
    /// Fade direction flags. FadeIn and FadeOut always set exactly one of them, and Update checks
    /// fade-out first.
    /// </summary>
    private bool      mFadeIn;
    private bool      mFadeOut;    
    #endregion
    #region GUI Variables  
    /// <summary>
    /// While ShipBuilder.InBuildMode is true, Update returns after the widget updates, so camera
    /// transitions and fades pause, and keyboard menu input is ignored.
    /// </summary>
    public ShipBuilder              ShipBuilder;
    /// <summary>
    /// While VRScreen.IsActive is true, keyboard menu input is suppressed. ShowVR shows the screen
    /// and hides it only if it is active.
    /// </summary>
    public VRScreen VRScreen;
    public ShipSelectionScreen shipSelectionScreen;
    /// <summary>
    /// Created in Start, not assigned in the inspector. Its ship-loaded and canceled events route
    /// to ShipLoaded and LoadShipCancelled, and Update ticks it every frame.
    /// </summary>
    private SaveLoadDialog saveLoadDialog;

    /// <summary>
    /// Last state passed to SetState. Keyboard handling, the settings window keys, ShipLoaded and
    /// LoadShipCancelled all branch on it.
    /// </summary>
    public MenuState                CurrentState;
    /// <summary>
    /// Set whenever keyboard menu input is blocked, and also at start. The first unblocked frame
    /// clears it and skips handling, so menu keys resume one frame after a blocking screen closes.
    /// </summary>
    private bool skipKeyboardExitEnterNextFrame;
    /// <summary>
    /// True while the profile management dialog is open from Settings; Cancel does not leave
    /// Settings during that time.
    /// </summary>
    private bool InProfileBrowser;
    /// <summary>
    /// Mirrors the settings window's visibility through ShowSettings. While true,
    /// KeyboardExitEnterInput ignores keys and CloseWindowInput maps Accept and Cancel to Save and
    /// Cancel.
    /// </summary>
    private bool settingsWindowActive;

    /// <summary>
    /// Static, so it survives a scene reload. Start consumes it by resetting it to false and places
    /// the camera directly at the VR locator instead of showing the splash.
    /// </summary>
    public static bool JumpToVRScreen = false;

    /// <summary>
    /// Number of pickups per level, indexed by level index like LevelInfo. A count above 0 shows
    /// "collected/total"; 0 shows the no-parts text.
    /// </summary>
    public int[] PickupCount;
    
    public GUISMainMenu_LanguageSwitcher mainMenuSettingsLS;
    /// <summary>
    /// Supplies the localized texts used in the level details panel and in the leaderboard-locked
    /// message.
    /// </summary>
    GUISMainMenu                    menuSettings;

    public Sound                    AcceptSound, BackSound, SelectSound;
    /// <summary>
    /// The main-menu Accept key is routed to GoToAdventureScreen on this object instead of calling
    /// SetState directly.
    /// </summary>
    public GoToAdventure            AdventureObject;
    
    /// <summary>
    /// FadeMusic lerps this sound's "MaxVolume" member from 1 to 0 over MusicFadeTime before a
    /// level is loaded.
    /// </summary>
    public Sound                    Music;
    public float                    MusicFadeTime;
    public float                    DoubleClickTime;
    
    /// <summary>
    /// Start assigns each of these inspector fields to the matching private screen setup field
    /// below, and every widget is built from those setups.
    /// </summary>
    public GUISAdventure_LanguageSwitcher adventureScreenLS;
    public GUISCredits_LanguageSwitcher creditsScreenLS;
    public GUISScreen_LanguageSwitcher mainScreenLS;
    public GUISSettings_LanguageSwitcher settingsScreenLS;
    public GUISShipOMatic_LanguageSwitcher shipOMaticScreenLS;
    public GUISShipOMatic_LanguageSwitcher leaderboardScreenLS;
    public GUISWelcome_LanguageSwitcher welcomeScreenLS;
    public GUISVR_LanguageSwitcher vrScreenDataLS;
    public GUISQuit_LanguageSwitcher quitScreenLS;
    public GUISQuit_LanguageSwitcher buyScreenLS;

    /// <summary>
    /// Screen setups read by CreateGUI to build widgets and by RepositionGUI every frame to place
    /// them.
    /// </summary>
    private GUISAdventure           adventureScreen;
    private GUISCredits             creditsScreen;
    private GUISScreen              mainScreen;
    private GUISSettings            settingsScreen;
    private GUISShipOMatic          shipOMaticScreen;
    private GUISShipOMatic          leaderboardScreen;
    private GUISWelcome             welcomeScreen;
    private GUISQuit                quitScreen;
    private GUISQuit                buyScreen;

    /// <summary>
    /// The widgets below are created once by CreateGUI, repositioned every frame by RepositionGUI,
    /// and shown or hidden in groups by the Show methods.
    /// </summary>
    private EvtLabel                welcomeLogo;
    private EvtButton               welcomeButton;
    
    // Main buttons
    private EvtButton               mainExit;
    private EvtButton               mainSettings;
    private EvtButton               mainBuyButton;

    private EvtButton               creditsBack;
    
    private EvtButton               settingsBack;  
    /// <summary>
    /// Parent of all the settings controls (AddWidgets puts them inside it). CloseWindowInput only
    /// acts while it is enabled.
    /// </summary>
    private EvtWindow               settingsWindow;   
    private EvtButton               settingsProfile;
    private EvtButton               settingsCancel;
    private EvtButton               settingsSave;

    private EvtLabel                settingsGraphicsLabel;
    private EvtLabel                settingsGraphicsResult;
    /// <summary>
    /// Its integer value is a QualityLevel cast to int, both when it is loaded and when it is
    /// saved.
    /// </summary>
    private EvtDiscreteSlider       settingsGraphicsSlider;

    private EvtLabel                settingsScreenLabel;
    private EvtLabel                settingsScreenResult;  
    /// <summary>
    /// Its value is an index into the resolutions array. Every reader indexes the array with it
    /// directly, so the value must stay within the array.
    /// </summary>
    private EvtDiscreteSlider       settingsScreenSlider;
    
    private EvtLabel                settingsSoundLabel;
    /// <summary>
    /// Float volume values copied to Sound.SoundVolume and Sound.MusicVolume by ApplySettings.
    /// </summary>
    private EvtSlider               settingsSoundSlider;

    private EvtLabel                settingsMusicLabel;
    private EvtSlider               settingsMusicSlider;

    private EvtLabel                settingsFullscreenLabel;
    private EvtToggle               settingsFullscreenCheckbox;
         
    private EvtLabel                settingsWindowLabel;     
    private EvtLabel                settingsProfileLabel;
    private EvtLabel                settingsBackground;

    private EvtLabel                shipBackground;

    private EvtButton               shipBack;
    private EvtButton               shipBrowse;
    private EvtButton               shipBuild;

    private EvtLabel                shipWindowLabel;

    private EvtLabel                leaderboardBackground;

    private EvtButton               leaderboardBack;
    private EvtButton               leaderboardShowLeaderboards;
    private EvtButton               leaderboardShowAchievements;

    private EvtLabel                leaderboardWindowLabel;
    // Adventure
    private EvtButton               adventureBack;
    private EvtWindow               adventureWindow;
    private EvtLabel                adventureTitle;
    /// <summary>
    /// The scroll view holds adventureScrollGrid, which holds one overlay button per level, built
    /// by BuildScrollViewItems.
    /// </summary>
    private EvtScrollview           adventureScrollView;
    private EvtGroup                adventureLevelGroup;
    private EvtWidgetGrid           adventureScrollGrid;

    // Adventure level details
    private EvtLabel                adventureLevelName;
    private EvtLabel                adventureLevelDesc;
    private EvtLabel                adventureLevelPreview;
    private EvtLabel                adventureLevelParts;
    private EvtLabel                adventureLevelTimeText;
    private EvtLabel                adventureLevelTimeNumbers;
    private EvtBox                  adventureLevelTimeGoldMedal;
    private EvtBox                  adventureLevelTimeSilverMedal;
    private EvtBox                  adventureLevelTimeAwardedMedal;
    /// <summary>
    /// SetState(Adventure) loads this toggle from the profile, UseTimerChanged writes it back, and
    /// its value becomes GameTimer.Visible when a level loads.
    /// </summary>
    private EvtToggle               adventureLevelUseTimer;
    private EvtButton               adventureLevelPlay;

    /// <summary>
    /// The level button currently held down. LevelButtonPressed releases it when another button is
    /// pressed, so only one level button stays down. PrepareLevel copies its enabled state to the
    /// Play button.
    /// </summary>
    private EvtButtonOverlay        adventureLastSelectedButton;

    private EvtLabel                adventureLeftBackground, adventureRightBackground;

    private EvtWindow               quitWindow;
    private EvtLabel                quitMessage;

    private EvtButton               quitOk;
    private EvtButton               quitCancel;

    private EvtWindow               buyWindow;
    private EvtLabel                buyMessage;

    private EvtButton               buyOK;
    private EvtButton               buyCancel;

    /// <summary>
    /// Zero-based index of the level shown in the details panel; the Adventure Accept key starts
    /// this level.
    /// </summary>
    private int CurrentlySelectedLevelIndex;
    /// <summary>
    /// Level index chosen in SelectShipForLevel and read by OnShipSelected once a ship is picked.
    /// Set to -1 when ship selection is canceled.
    /// </summary>
    private int levelToLoad;
    /// <summary>
    /// Snapshot of Screen.resolutions taken in Start. The screen slider, LoadSettings, SaveSettings
    /// and ApplySettings all index into it.
    /// </summary>
    private Resolution[] resolutions;

    /// <summary>
    /// Static, so ApplySettings runs only on the first menu load in the process. Returning to the
    /// menu from a level does not reapply resolution and quality.
    /// </summary>
    private static bool firstRun = true;

    #endregion
    #region Init

    public void Start()
    {
        // These assignments must come before EnableGUI, because CreateGUI reads the private screen
        // setups.
        menuSettings = mainMenuSettingsLS;
        adventureScreen = adventureScreenLS;
        creditsScreen = creditsScreenLS;
        mainScreen = mainScreenLS;
        settingsScreen = settingsScreenLS;
        shipOMaticScreen = shipOMaticScreenLS;
        leaderboardScreen = leaderboardScreenLS;
        welcomeScreen = welcomeScreenLS;
        quitScreen = quitScreenLS;
        buyScreen = buyScreenLS;

        // Must be read before EnableGUI: ResolutionSlider and LoadSettings both rely on this
        // array.
        resolutions = Screen.resolutions;

        // Profiles must be ready before EnableGUI, because BuildScrollViewItems and
        // PrepareLatestLevel read the selected profile.
        Profiles.Initialize();

        FadeIn();

        EnableGUI();

        // The dialog borrows the ship builder's settings. Its handlers are attached here, before
        // any state can open it.
        saveLoadDialog = new SaveLoadDialog();
        saveLoadDialog.Settings = ShipBuilder.SaveLoadDialogLS;
        saveLoadDialog.OnShipLoaded += ShipLoaded;
        saveLoadDialog.OnCanceled += LoadShipCancelled;

        Cursor.Visible = true;

        if (!JumpToVRScreen)
        {
            // A normal entry goes to the splash screen with a slow SmoothDamp transition.
            SetState(MenuState.Splash, true);
        }
        else
        {
            // Clears the flag so the next menu load goes to the splash screen again.
            JumpToVRScreen = false;

            SetState(MenuState.VR);

            // SetState(VR) has already picked up the old camera pose as the transition start.
            // Setting the camera, start and end all to the locator makes that transition a no-op,
            // and clearing the fades with alpha 0 shows the VR screen at once.
            GameObject go = GameObject.Find("LocatorVR");

            mTransitionEndPos = mTransitionStartPos = Camera.mainCamera.transform.position = go.transform.position;
            mTransitionEndRot = mTransitionStartRot = Camera.mainCamera.transform.rotation = go.transform.rotation;
            mFadeOut = mFadeIn = false;
            mFadeColor.a = 0.0f;
        }

        // Ignores keys on the first frame so that no press is handled while the menu is still
        // starting.
        skipKeyboardExitEnterNextFrame = true;
        settingsWindowActive = false;

        MusicHandler.StartMusic();
    }

    /// <summary>
    /// Order matters: widgets must exist before settings are loaded into them, and defaults must be
    /// written before LoadSettings reads PlayerPrefs. Widgets must be added and bound before
    /// PrepareLatestLevel fills the details panel.
    /// </summary>
    private void EnableGUI()
    {
        CreateGUI();
        // Ensures every key LoadSettings reads exists. Otherwise the Quality read would hand
        // Enum.Parse a missing value.
        SetDefaultSettings();
        LoadSettings();

        // Only the first menu load pushes stored settings into the engine; later loads only show
        // them in the widgets.
        if (firstRun)
        {
            ApplySettings();
            firstRun = false;
        }

        AddWidgets();
        BindEvents();
        UpdateGraphicsAndScreenText();
        // Preselects the highest unlocked level in the details panel when a profile exists.
        PrepareLatestLevel();

        FadeIn();
    }

    /// <summary>
    /// Pushes the widget values into the engine: quality level, the resolution at the slider index
    /// together with the fullscreen flag, and both volume levels.
    /// </summary>
    private void ApplySettings()
    {
        QualitySettings.currentLevel = (QualityLevel)settingsGraphicsSlider.value;

        var res = resolutions[settingsScreenSlider.value];
        Screen.SetResolution(res.width, res.height, settingsFullscreenCheckbox.toggleValue, res.refreshRate);

        Sound.SoundVolume = settingsSoundSlider.value;
        Sound.MusicVolume = settingsMusicSlider.value;
    }

    /// <summary>
    /// Restores widget values from PlayerPrefs. The saved width, height and refresh rate are
    /// matched against the resolutions array to find the slider index.
    /// </summary>
    private void LoadSettings()
    {
        var width = PlayerPrefs.GetInt("ScreenWidth");
        var height = PlayerPrefs.GetInt("ScreenHeight");
        var refresh = PlayerPrefs.GetInt("Refresh");

        Resolution resolution = new Resolution();
        resolution.width = width;
        resolution.height = height;
        resolution.refreshRate = refresh;

        // Index 0 is the fallback when the saved size matches no entry.
        int pos = 0;
        // Each size match records its index, and a match on refresh rate too stops the search. For
        // [1024x768@60, 1024x768@75, 1280x720@60], saved 1024x768@75 gives 1. Saved 1280x720@50
        // gives 2 from the size match alone.
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].width == resolution.width &&
                resolutions[i].height == resolution.height)
            {
                pos = i;

                if (resolutions[i].refreshRate == resolution.refreshRate)
                {
                    break;
                }
            }
        }

        settingsScreenSlider.value = pos;
        
        settingsSoundSlider.value = PlayerPrefs.GetFloat("SoundLevel");
        settingsMusicSlider.value = PlayerPrefs.GetFloat("MusicLevel");

        // Any nonzero stored value means fullscreen.
        settingsFullscreenCheckbox.toggleValue = PlayerPrefs.GetInt("Fullscreen") == 0 ? false : true;

        // The quality is stored by enum name. Enum.Parse throws ArgumentException if the stored
        // name is not a QualityLevel member.
        settingsGraphicsSlider.value = (int) Enum.Parse(typeof(QualityLevel), PlayerPrefs.GetString("Quality"));

        UpdateGraphicsAndScreenText();
    }

    /// <summary>
    /// Writes the values the widgets currently show, not what the engine is running. The resolution
    /// is stored as width, height and refresh rate, so LoadSettings can find it again by value
    /// rather than by index.
    /// </summary>
    private void SaveSettings()
    {
        var res = resolutions[settingsScreenSlider.value];
        QualityLevel quality = (QualityLevel)settingsGraphicsSlider.value;

        PlayerPrefs.SetInt("ScreenWidth", res.width);
        PlayerPrefs.SetInt("ScreenHeight", res.height);
        PlayerPrefs.SetInt("Refresh", res.refreshRate);

        // Stored as the enum name, which is the form LoadSettings parses back.
        PlayerPrefs.SetString("Quality", quality.ToString());

        PlayerPrefs.SetInt("Fullscreen", settingsFullscreenCheckbox.toggleValue ? 1 : 0);

        PlayerPrefs.SetFloat("SoundLevel", settingsSoundSlider.value);
        PlayerPrefs.SetFloat("MusicLevel", settingsMusicSlider.value);
    }

    /// <summary>
    /// Refreshes both result labels, for example "1280x720 @ 60Hz" and the localized name for the
    /// selected quality.
    /// </summary>
    private void UpdateGraphicsAndScreenText()
    {
        Resolution resolution = resolutions[settingsScreenSlider.value];

        settingsScreenResult.content.text = resolution.width + "x" + resolution.height + " @ " +
                                              resolution.refreshRate + "Hz";

        QualityLevel quality = (QualityLevel) settingsGraphicsSlider.value;

        settingsGraphicsResult.content.text = settingsScreen.GetQualityName(quality);
    }

    /// <summary>
    /// Writes only keys that are missing, so stored choices are never overwritten. Defaults are
    /// 1024x768 at 60 Hz, quality "Good", windowed, and full sound and music volume.
    /// </summary>
    private static void SetDefaultSettings()
    {
        if (!PlayerPrefs.HasKey("ScreenWidth"))
        {
            PlayerPrefs.SetInt("ScreenWidth", 1024);
        }

        if (!PlayerPrefs.HasKey("ScreenHeight"))
        {
            PlayerPrefs.SetInt("ScreenHeight", 768);
        }

        if (!PlayerPrefs.HasKey("Refresh"))
        {
            PlayerPrefs.SetInt("Refresh", 60);
        }

        if (!PlayerPrefs.HasKey("Quality"))
        {
            PlayerPrefs.SetString("Quality", "Good");
        }

        if (!PlayerPrefs.HasKey("Fullscreen"))
        {
            PlayerPrefs.SetInt("Fullscreen", 0);
        }

        if (!PlayerPrefs.HasKey("SoundLevel"))
        {
            PlayerPrefs.SetFloat("SoundLevel", 1.0f);
        }

        if (!PlayerPrefs.HasKey("MusicLevel"))
        {
            PlayerPrefs.SetFloat("MusicLevel", 1.0f);
        }
    }
    #endregion

    /// <summary>
    /// Selects the highest-index unlocked level for the details panel. With no profile, or when no
    /// level is unlocked, the panel is left unchanged.
    /// </summary>
    private void PrepareLatestLevel()
    {
        if (Profiles.SelectedProfile == null)
        {
            return;
        }

        // Walks level indices 13 down to 0, with level ID = index + 2, converted in demo builds.
        // If IDs 2 to 6 are unlocked, indices 13 to 5 fail and index 4 (ID 6) is prepared.
        for (int x = 13; x >= 0; x--)
        {
            int ID;
            if (Demo.IsDemo)
            {
                ID = Demo.ConvertFromLevelID(x + 2);
            }
            else
            {
                ID = x + 2;
            }
            if (Profiles.IsLevelUnlocked(ID))
            {
                PrepareLevel(x);
                break;
            }
        }
    }

    #region Callbacks
    /// <summary>
    /// Without a selected profile the player must create one first, so the menu goes to
    /// CreateProfile instead of Main.
    /// </summary>
    private void EnterMainMenu()
    {
        if (Profiles.SelectedProfile == null)
        {
            SetState(MenuState.CreateProfile);
            return;
        }
        SetState(MenuState.Main);
    }

    /// <summary>
    /// The result flag is ignored; the create dialog is hidden and the menu goes to Main either
    /// way.
    /// </summary>
    void ProfileCreated(bool result)
    {
        GUIDialogs.CreateDialog.Hide();
        SetState(MenuState.Main);
    }

    /// <summary>
    /// Renders the main camera as the builder backdrop and enters build mode with unlimited parts;
    /// BuildingDone is called on exit. A null blueprint is what the Build button passes.
    /// </summary>
    private void EnterShipBuilder(ShipBlueprint blueprint)
    {
        Texture2D renderbackground = ShipBuilder.RenderBackgroundImage(Camera.mainCamera);
        ShipBuilder.EnterBuilderMode(BuildingDone, blueprint, null, ShipParts.Unlimited, renderbackground);
    }

    #endregion

    #region Callbacks
    /// <summary>
    /// Returns from build mode. Parts go back to unlocked mode, and the camera snaps to the
    /// ship-builder locator before SetState reads it as the start pose, so the transition has no
    /// distance to travel.
    /// </summary>
    void BuildingDone(ShipBlueprint shipBlueprint)
    {
        Profiles.ModuleTracker.Mode = ShipParts.Unlocked;
        GameObject go = GameObject.Find("LocatorShipBuilder");
        Camera.mainCamera.transform.position = go.transform.position;
        Camera.mainCamera.transform.rotation = go.transform.rotation;
        SetState(MenuState.ShipBuilder);
        Cursor.Visible = true;
    }
    #endregion


    /// <summary>
    /// Tints all widget drawing with the transition color, so widget alpha follows the camera
    /// transition; EvtWidgetManager draws the widgets.
    /// </summary>
    public void OnGUI()
    {
        GUI.color = mTransitionColor;
        EvtWidgetManager.UpdateGUI();
    }

    #region Transition Methods
    /// <summary>
    /// Input, widget updates and repositioning run every frame, even in build mode. Transitions and
    /// fades are skipped while building.
    /// </summary>
    public void Update()
    {
        #region CrossPlatform Input
        KeyboardExitEnterInput();

        CloseWindowInput();

        EvtWidgetManager.Update();
        saveLoadDialog.Update();
        // Recomputed every frame, so widgets follow a change of resolution or aspect ratio without
        // any event.
        RepositionGUI();
        #endregion 
               
        if (ShipBuilder.InBuildMode)
        {
            return;
        }

        if (mInTransition)
        {
            if (mTransitionTimer < 1.0f)
            {
                if (mTransitionSlow)
                {
                    // SmoothDamp only approaches its target asymptotically. Aiming at 1.01 lets
                    // the timer actually cross 1 and end the transition.
                    mTransitionTimer = Mathf.SmoothDamp(mTransitionTimer, 1.01f, ref mTransitionSlowSpeed,
                                                        mTransitionSlowTime);
                    // Multiplied by 7, so the widgets reach full alpha once the timer passes about
                    // 0.14, early in the slow ease.
                    mTransitionColor.a = mTransitionTimer * 7.0f;
                }
                else
                {
                    // Linear progress, so the tint alpha and the camera parameter rise together
                    // over mTransitionTime seconds.
                    mTransitionTimer += Time.deltaTime/mTransitionTime;
                    mTransitionColor.a = mTransitionTimer;
                }

                // Lerp and Slerp clamp the parameter to 0..1, so a timer overshoot cannot push the
                // camera past the end pose.
                Camera.mainCamera.transform.position = Vector3.Lerp(mTransitionStartPos, mTransitionEndPos,
                                                                    mTransitionTimer);
                Camera.mainCamera.transform.rotation = Quaternion.Slerp(mTransitionStartRot, mTransitionEndRot,
                                                                        mTransitionTimer);
            }
            else
            {
                // Resets the timer, the flag and the SmoothDamp velocity once progress reaches 1,
                // ready for the next SetState.
                mTransitionTimer = 0.0f;
                mInTransition = false;
                mTransitionSlowSpeed = 0.0f;
            }
        }


        // Fade-out takes precedence over fade-in. When alpha reaches 1, the timer visibility is
        // copied from the toggle and the scene at mNextLevel is loaded.
        if (mFadeOut)
        {
            mFadeColor.a += Time.deltaTime/mFadeTime;
            if (mFadeColor.a >= 1.0f)
            {
                GameTimer.Visible = adventureLevelUseTimer.toggleValue;

                Application.LoadLevel(mNextLevel);
            }
        }
        else if (mFadeIn)
        {
            // Fade-in counts alpha down from 1 and stops at 0.
            mFadeColor.a -= Time.deltaTime/mFadeTime;
            if (mFadeColor.a <= 0.0f)
            {
                mFadeIn = false;
            }
        }
    }

    /// <summary>
    /// Maps the MenuAccept and MenuCancel virtual buttons to state changes per menu state. Nothing
    /// is handled while the builder, the settings window, the VR screen or the ship selection
    /// screen is in use.
    /// </summary>
    private void KeyboardExitEnterInput()
    {
        if (ShipBuilder.InBuildMode || settingsWindowActive || this.VRScreen.IsActive || shipSelectionScreen.InUse)
        {
            skipKeyboardExitEnterNextFrame = true;
            return;
        }

        if(skipKeyboardExitEnterNextFrame)
        {
            skipKeyboardExitEnterNextFrame = false;
            return;
        }
        
        switch (CurrentState)
        {
            case MenuState.Splash:
                if(Input.GetButtonDown("MenuAccept"))
                {
                    // Accept on the splash screen goes to Main, or to profile creation when no
                    // profile exists.
                    EnterMainMenu();
                    AcceptSound.Play();
                }
                if (Input.GetButtonDown("MenuCancel"))
                {
                    SetState(MenuState.Quit);
                    BackSound.Play();
                }
                break;
            case MenuState.Main:
                if (Input.GetButtonDown("MenuCancel"))
                {
                    SetState(MenuState.Quit);
                    BackSound.Play();
                }
                if (Input.GetButtonDown("MenuAccept"))
                {
                    // Accept on Main is delegated to the adventure object, with no sound played
                    // here.
                    AdventureObject.GoToAdventureScreen();                
                }
                break;
            case MenuState.Credits:
                if(Input.GetButtonDown("MenuCancel"))
                {
                    SetState(MenuState.Main);
                    BackSound.Play();
                }
                break;
            case MenuState.Adventure:
                if(Input.GetButtonDown("MenuCancel"))
                {
                    SetState(MenuState.Main);
                    BackSound.Play();
                }
                if(Input.GetButtonDown("MenuAccept"))
                {
                    AcceptSound.Play();
                    // Starts the level shown in the details panel; SelectShipForLevel itself does
                    // nothing while the Play button is disabled.
                    SelectShipForLevel(CurrentlySelectedLevelIndex);
                }
                break;
            case MenuState.ShipBuilder:
                if(Input.GetButtonDown("MenuCancel"))
                {
                    SetState(MenuState.Main);
                    BackSound.Play();
                }
                break;
            case MenuState.ShipBrowser:
                if (Input.GetButtonDown("MenuCancel"))
                {
                    // Cancel in the ship browser returns to the ship-builder screen, with no
                    // sound.
                    SetState(MenuState.ShipBuilder);
                }
                break;
            case MenuState.Settings:
                if(Input.GetButtonDown("MenuCancel"))
                {
                    // This branch is only reached while settingsWindowActive is false, which is
                    // the case while the profile dialog has hidden the settings window. The flag
                    // then keeps Cancel from leaving Settings.
                    if (InProfileBrowser)
                    {
                        return;
                    }
                    SetState(MenuState.Main);
                    BackSound.Play();
                }
                break;
            case MenuState.Quit:
                if (Input.GetButtonDown("MenuAccept"))
                {
                    // Accept on the quit screen exits immediately.
                    Application.Quit();
                }
                if (Input.GetButtonDown("MenuCancel"))
                {
                    SetState(MenuState.Main);
                    BackSound.Play();
                }
                break;
            case MenuState.Buy:
                // The Buy and VR states take no menu keys here; their own buttons or screen handle
                // input.
                break;
            case MenuState.Leaderboard:
                if (Input.GetButtonDown("MenuCancel"))
                {
                    SetState(MenuState.Main);
                    BackSound.Play();
                }
                break;
            case MenuState.VR:
                break;
        }
    }

    /// <summary>
    /// Accept and Cancel act as Save and Cancel only while the settings window is open. Save clears
    /// settingsWindowActive without hiding the window, so later keys in Settings fall through to
    /// KeyboardExitEnterInput. Both handlers ignore the null sender.
    /// </summary>
    private void CloseWindowInput()
    {
        if (CurrentState == MenuState.Settings && settingsWindowActive && settingsWindow.enabled)
        {
            if (Input.GetButtonDown("MenuAccept"))
            {
               this.On_SettingsSave_Pressed( null);
               AcceptSound.Play();
            }
            if (Input.GetButtonDown("MenuCancel"))
            {
                this.On_SettingsCancel_Pressed(null);
                BackSound.Play();
            }
        }
    }


    /// <summary>
    /// Starts from fully faded (alpha 1); Update counts it down.
    /// </summary>
    public void FadeIn()
    {
        mFadeOut = false;
        mFadeIn = true;
        mFadeColor.a = 1.0f;
    }

    /// <summary>
    /// Starts from alpha 0; Update counts it up and loads mNextLevel on reaching 1.
    /// </summary>
    public void FadeOut()
    {
        mFadeOut = true;
        mFadeIn = false;
        mFadeColor.a = 0.0f;
    }

    /// <summary>
    /// The scene does not load here: it loads in Update when the fade-out completes.
    /// </summary>
    public void GotoLevel(int LevelIndex)
    {
        mNextLevel = LevelIndex;
        FadeOut();
    }

    /// <summary>
    /// Starts a camera transition from the current pose to the locator for the new state, then
    /// switches which widgets are visible. CreateProfile reuses the Main locator, and Buy reuses
    /// the Quit locator.
    /// </summary>
    public void SetState(MenuState menuState)
    {
        mInTransition = true;

        mTransitionStartPos = Camera.mainCamera.transform.position;
        mTransitionStartRot = Camera.mainCamera.transform.rotation;

        // Restarting at 0 means a call during an active transition begins a new ease from wherever
        // the camera is now.
        mTransitionTimer = 0.0f;

        GameObject go = null;
        switch (menuState)
        {
            case MenuState.Splash:
            {
                go = GameObject.Find("LocatorSplash");
                break;
            }
            case MenuState.Main:
            {
                go = GameObject.Find("LocatorMain");
                break;
            }
            case MenuState.CreateProfile:
            {
                go = GameObject.Find("LocatorMain");
                break;
            }
            case MenuState.Adventure:
            {
                go = GameObject.Find("LocatorAdventure");
                // Each entry to Adventure reloads the timer toggle from the profile.
                adventureLevelUseTimer.toggleValue = Profiles.UseTimer();
            }
                break;
            case MenuState.ShipBuilder:
            {
                go = GameObject.Find("LocatorShipBuilder");
                break;
            }
            case MenuState.Credits:
            {
                go = GameObject.Find("LocatorCredits");
                break;
            }
            case MenuState.ShipBrowser:
            {
                go = GameObject.Find("LocatorBrowseShips");
                break;
            }
            case MenuState.Settings:
            {
                go = GameObject.Find("LocatorSettings");
                break;
            }
            case MenuState.Quit:
            {
                go = GameObject.Find("LocatorQuit");
                break;
            }
            case MenuState.Buy:
            {
                go = GameObject.Find("LocatorQuit");
                break;
            }
            case MenuState.Leaderboard:
            {
                go = GameObject.Find("LocatorLeaderboard");
                break;
            }
            case MenuState.VR:
            {
                go = GameObject.Find("LocatorVR");
                break;
            }
        }

        // If the locator is not found, the end pose keeps its previous value and the camera eases
        // back toward it.
        if (go != null)
        {
            mTransitionEndPos = go.transform.position;
            mTransitionEndRot = go.transform.rotation;
        }

        // A new transition always starts linear and invisible. The two-argument overload sets the
        // slow flag afterwards, because this line would otherwise clear it.
        mTransitionColor.a = 0.0f;
        mTransitionSlow = false;

        // Set before the visibility switch, so handlers triggered there already see the new state.
        CurrentState = menuState;

        switch (menuState)
        {
            case MenuState.Splash:
                {
                    HideAll();
                    ShowWelcome(true);
                    break;
                }
            case MenuState.Main:
                {
                    HideAll();
                    ShowMain(true);
                    break;
                }
            case MenuState.CreateProfile:
                {
                    HideAll();
                    ShowCreateProfile(true);
                    break;
                }
            case MenuState.Credits:
                {
                    HideAll();
                    ShowCredits(true);
                    break;
                }
            case MenuState.Adventure:
                {
                    HideAll();
                    ShowAdventure(true);
                    break;
                }
            case MenuState.ShipBuilder:
                {
                    HideAll();
                    ShowShipOMatic(true);
                    break;
                }
            case MenuState.ShipBrowser:
                {
                    // ShipBrowser does not hide other screens; it only opens the load dialog,
                    // whose result comes back through ShipLoaded or LoadShipCancelled.
                    saveLoadDialog.ShowLoadDialog(ShipBuilder);
                    break;
                }
            case MenuState.Settings:
                {
                    HideAll();
                    ShowSettings(true);
                    break;
                }
            case MenuState.Quit:
                {
                    HideAll();
                    ShowQuit(true);
                    break;
                }
            case MenuState.Buy:
                {
                    HideAll();
                    ShowBuy(true);
                    break;
                }
            case MenuState.Leaderboard:
                {
                    HideAll();
                    ShowLeaderboard(true);
                    break;
                }
            case MenuState.VR:
                {
                    HideAll();
                    ShowVR(true);
                    break;
                }
            default:
                {
                    Debug.LogWarning("Unhandled state change " + menuState);
                    break;
                }
        }
    }

    /// <summary>
    /// SetState clears mTransitionSlow, so the flag must be set after the call.
    /// </summary>
    public void SetState(MenuState state, bool slow)
    {
        SetState(state);
        mTransitionSlow = slow;
    }
    #endregion

    /// <summary>
    /// Runs before Start. It prepares the widget manager and removes widgets left over from an
    /// earlier menu instance before AddWidgets registers new ones.
    /// </summary>
    void Awake()
    {
        EvtWidgetManager.Initialize();
        EvtWidgetManager.RemoveAllWidgets();
    }

    /// <summary>
    /// In Adventure the loaded blueprint becomes the campaign ship, and the camera snaps to the
    /// adventure locator so SetState has no visible travel. In any other state the blueprint opens
    /// in the builder.
    /// </summary>
    void ShipLoaded(ShipBlueprint blueprint)
    {
        if (CurrentState == MenuState.Adventure)
        {
            ShipBlueprint.CurrentCampainShip = blueprint;
            GameObject go = GameObject.Find("LocatorAdventure");
            Camera.mainCamera.transform.position = go.transform.position;
            Camera.mainCamera.transform.rotation = go.transform.rotation;
            Cursor.Visible = true;
            SetState(MenuState.Adventure);
        }
        else
        {
            EnterShipBuilder(blueprint);
        }
    }

    /// <summary>
    /// Returns to the state the dialog came from. Outside Adventure it also restores unlocked parts
    /// mode, which the browse button had switched to unlimited.
    /// </summary>
    void LoadShipCancelled()
    {
        if (CurrentState == MenuState.Adventure)
        {
            SetState(MenuState.Adventure);
        }
        else
        {
            Profiles.ModuleTracker.Mode = ShipParts.Unlocked;
            SetState(MenuState.ShipBuilder);
        }
    }

    #region Callbacks

	/// <summary>
	/// Called when the "Back" button in "Adventure" is pressed.
	/// </summary>
	/// <param name="sender"></param>
	private void On_AdventureBack_Pressed(IEvtWidget sender)
	{
		SetState(MenuState.Main);
	}

    /// <summary>
    /// Hides the menu and opens the builder with no blueprint.
    /// </summary>
    private void On_ShipBuild_Pressed(IEvtWidget sender)
    {
        HideAll();

        EnterShipBuilder(null);
    }

    /// <summary>
    /// Browsing uses unlimited parts mode. BuildingDone and LoadShipCancelled set it back to
    /// unlocked.
    /// </summary>
    private void On_ShipBrowse_Pressed(IEvtWidget sender)
    {
        HideAll();
        Profiles.ModuleTracker.Mode = ShipParts.Unlimited;
        SetState(MenuState.ShipBrowser);
    }

    private void On_ShipBack_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Main);
    }  
    
    /// <summary>
    /// In demo builds the leaderboard buttons only show a locked message. Otherwise the Steam
    /// overlay opens its achievements dialog.
    /// </summary>
    private void  On_LeaderboardShowAchievements_Pressed(IEvtWidget sender)
    {
        if (Demo.IsDemo)
        {
            ShowLeaderboardLocked();
            return;
        }
        SteamOverlay.ToDialog("Achievements");
    }

    /// <summary>
    /// In demo builds this shows the locked message. Otherwise the Steam overlay opens the game's
    /// leaderboard page.
    /// </summary>
    private void  On_LeaderboardShowLeaderboards_Pressed(IEvtWidget sender)
    {
        if (Demo.IsDemo)
        {
            ShowLeaderboardLocked();
            return;
        }
        string LeaderboardURL = "http://steamcommunity.com/stats/BobCameInPieces/leaderboards/";
        SteamOverlay.ToURL(LeaderboardURL);
    }

    /// <summary>
    /// Disables the three leaderboard buttons while the message dialog is open, and the dialog's
    /// callback enables them again. CreateGUI gave them a disabled style equal to the enabled
    /// style, so they do not look different meanwhile.
    /// </summary>
    private void ShowLeaderboardLocked()
    {
        leaderboardShowAchievements.buttonEnabled = false;
        leaderboardShowLeaderboards.buttonEnabled = false;
        leaderboardBack.buttonEnabled = false;
        GUIDialogs.MessageDialog.Show(UnlockLeaderboardButtons, menuSettings.LeaderboardLockedText, menuSettings.LeaderboardLockedToolTip);
    }

    private void UnlockLeaderboardButtons()
    {
        leaderboardShowAchievements.buttonEnabled = true;
        leaderboardShowLeaderboards.buttonEnabled = true;
        leaderboardBack.buttonEnabled = true;
    }
    
    private void   On_LeaderboardBack_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Main);
    }

    /// <summary>
    /// Reads the state from the sender toggle rather than the value argument and stores it in the
    /// profile.
    /// </summary>
    private void UseTimerChanged(IEvtWidget sender, bool value)
    {
        EvtToggle toggle = sender as EvtToggle;
        Profiles.UseTimer(toggle.toggleValue);
    }

    /// <summary>
    /// Saves first and then applies, so PlayerPrefs and the engine agree. The menu stays in
    /// Settings afterwards.
    /// </summary>
    private void On_SettingsSave_Pressed(IEvtWidget sender)
    {
        settingsWindowActive = false;
        SaveSettings();
        ApplySettings();
        UpdateGraphicsAndScreenText();
    }

    /// <summary>
    /// Reloading from PlayerPrefs discards unsaved slider edits before returning to Main.
    /// </summary>
    private void On_SettingsCancel_Pressed(IEvtWidget sender)
    {
        settingsWindowActive = false;
        LoadSettings();
        SetState(MenuState.Main);
    }

    /// <summary>
    /// Hides the settings window, which also clears settingsWindowActive, while the profile dialog
    /// is open. Closed is subscribed for each opening.
    /// </summary>
    private void On_SettingsProfile_Pressed(IEvtWidget sender)
    {
        InProfileBrowser = true;
        ShowSettings(false);
        GUIDialogs.ManageDialog.Show(AcceptSound,BackSound);
        GUIDialogs.ManageDialog.Closed += ManageDialog_Closed;
    }

    /// <summary>
    /// Unsubscribes so each opening triggers this handler once. It shows the settings again and
    /// rebuilds the level buttons from the currently selected profile's unlocks.
    /// </summary>
    void ManageDialog_Closed()
    {
        BackSound.Play();
        InProfileBrowser = false;
        GUIDialogs.ManageDialog.Closed -= ManageDialog_Closed;
        ShowSettings(true);
        BuildScrollViewItems();
    }

    private void On_QuitCancel_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Main);
    }

    private void On_QuitOK_Pressed(IEvtWidget sender)
    {
        Application.Quit();
    }

    /// <summary>
    /// With Steam, the overlay opens a store page. Otherwise the store page is opened through the
    /// operating system shell, and a failure is only logged. Either way the menu returns to Main.
    /// </summary>
    private void On_BuyOK_Pressed(IEvtWidget sender)
    {
        if (CloudFile.UsingSteam)
        {
            SteamOverlay.ToStore(46000);
        }
        else
        {
            string steamDemoStore = "http://studio.example/games/store";
            try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(steamDemoStore) { UseShellExecute = true }); }
            catch (Exception e) { Debug.LogError("Can't open " + steamDemoStore + ": " + e.Message); }
        }
        SetState(MenuState.Main);
    }

    private void On_BuyCancel_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Main);
    }

    private void On_SettingsBack_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Main);
    }

    private void On_CreditsBack_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Main);
    }
    
    private void On_MainSettings_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Settings);   
    }

    private void On_MainExit_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Quit);
    }

    private void On_Buy_Pressed(IEvtWidget sender)
    {
        SetState(MenuState.Buy);
    }

    private void On_WelcomeButton_Pressed(IEvtWidget sender)
    {
        EnterMainMenu();
    }

    private void On_SettingsFullscreenCheckbox_ValueChanged(IEvtWidget sender, bool value)
    {
                                                                 
    }

    private void On_SettingsMusicSlider_ValueChanged(IEvtWidget sender, float property)
    {
        
    }

    private void On_SettingsSoundSlider_ValueChanged(IEvtWidget sender, float property)
    {
        
    }

    /// <summary>
    /// Updates the label as the slider moves; the resolution is only applied on Save.
    /// </summary>
    private void On_SettingsScreenSlider_ValueChanged(IEvtWidget sender, int property)
    {
        UpdateScreenResult();
    }

    /// <summary>
    /// Updates the label as the slider moves; the quality is only applied on Save.
    /// </summary>
    private void On_SettingsGraphicsSlider_ValueChanged(IEvtWidget sender, int property)
    {
        UpdateGraphicsResult();
    }

    /// <summary>
    /// Formats the selected resolution, for example "1024x768 @ 60Hz".
    /// </summary>
    private void UpdateScreenResult()
    {
        Resolution resolution = resolutions[settingsScreenSlider.value];

        settingsScreenResult.content.text = resolution.width + "x" + resolution.height + " @ " +
                                              resolution.refreshRate + "Hz";
    }

    private void UpdateGraphicsResult()
    {
        QualityLevel quality = (QualityLevel)settingsGraphicsSlider.value;

        settingsGraphicsResult.content.text = settingsScreen.GetQualityName(quality);
    }


    #endregion

    /// <summary>
    /// Unbinds handlers and removes this menu's widgets from the shared widget manager when the
    /// component is disabled or destroyed.
    /// </summary>
    void OnDisable()
    {
        DisableGUI();
    }

    private void DisableGUI()
    {
        UnbindEvents();
        RemoveWidgets();
    }

    #region GUI Creation

    /// <summary>
    /// Builds every widget from the screen setups, with positions resolved for the current aspect
    /// ratio. It must run after resolutions is read and before LoadSettings writes values into the
    /// sliders.
    /// </summary>
    private void CreateGUI()
    {
        welcomeLogo = Label(welcomeScreen.Logo);
        welcomeButton = Button(welcomeScreen.Button);


        mainExit = Button(mainScreen.ExitButton);
        mainSettings = Button(mainScreen.SettingsButton);

        mainBuyButton = Button(mainScreen.BuyButton);

        creditsBack = Button(creditsScreen.BackButton);

        settingsBack = Button(settingsScreen.BackButton);
        settingsWindow = Window(settingsScreen.Window);
        settingsProfile = Button(settingsScreen.ProfileButton);
        settingsCancel = Button(settingsScreen.CancelButton);
        settingsSave = Button(settingsScreen.SaveButton);

        settingsGraphicsLabel = Label(settingsScreen.GraphicsLabel);
        settingsGraphicsResult = Label(settingsScreen.GraphicsResult);
        settingsGraphicsSlider = DiscreteSlider(settingsScreen.GraphicsSlider);

        settingsScreenLabel = Label(settingsScreen.ScreenLabel);
        settingsScreenResult = Label(settingsScreen.ScreenResult);
        settingsScreenSlider = ResolutionSlider(settingsScreen.ScreenSlider);

        settingsSoundLabel = Label(settingsScreen.SoundLabel);
        settingsSoundSlider = Slider(settingsScreen.SoundSlider);
    
        settingsMusicLabel = Label(settingsScreen.MusicLabel);
        settingsMusicSlider = Slider(settingsScreen.MusicSlider);

        settingsFullscreenLabel = Label(settingsScreen.FullscreenLabel);
        settingsFullscreenCheckbox = Toggle(settingsScreen.FullscreenCheckbox);

        settingsBackground = Label(settingsScreen.Background);

        settingsWindowLabel = Label(settingsScreen.SettingsLabel);
        settingsProfileLabel = Label(settingsScreen.ProfilesLabel);

        shipBackground = Label(shipOMaticScreen.Background);

        shipBack = Button(shipOMaticScreen.BackButton);
        shipBrowse = Button(shipOMaticScreen.BrowseButton);
        shipBuild = Button(shipOMaticScreen.BuildButton);

        shipWindowLabel = Label(shipOMaticScreen.WindowLabel);

        leaderboardBackground = Label(leaderboardScreen.Background);

        leaderboardBack = Button(leaderboardScreen.BackButton);
        // Pressed and disabled buttons look the same, so disabling them for the locked message
        // does not change their look.
        leaderboardBack.disabledStyle = leaderboardBack.enabledStyle;
        leaderboardShowLeaderboards = Button(leaderboardScreen.BrowseButton);
        leaderboardShowLeaderboards.disabledStyle = leaderboardShowLeaderboards.enabledStyle;
        leaderboardShowAchievements = Button(leaderboardScreen.BuildButton);
        leaderboardShowAchievements.disabledStyle = leaderboardShowAchievements.enabledStyle;

        leaderboardWindowLabel = Label(leaderboardScreen.WindowLabel);

        adventureBack = Button(adventureScreen.BackButton);
        adventureScrollView = ScrollView(adventureScreen.ScrollView);
        adventureTitle = Label(adventureScreen.Title);
        adventureWindow = Window(adventureScreen.Window);

        // The right panel group is placed by the panel rect, and the level detail widgets are
        // added to it in AddWidgets.
        adventureLevelGroup = Group(adventureScreen.RightPanel.Rect);
        adventureLevelName = Label(adventureScreen.RightPanel.NameLabel);
        adventureLevelDesc = Label(adventureScreen.RightPanel.DescriptionLabel);
        adventureLevelPreview = Label(adventureScreen.RightPanel.PreviewImage);
        adventureLevelParts = Label(adventureScreen.RightPanel.PartsLabel);
        adventureLevelTimeText = Label(adventureScreen.RightPanel.TimeLabelText);
        adventureLevelTimeNumbers = Label(adventureScreen.RightPanel.TimeLabelNumbers);
        // Gold and silver boxes show fixed medal images. The awarded box starts empty and
        // PrepareLevel fills it.
        adventureLevelTimeGoldMedal = MedalBox(MedalType.Gold);
        adventureLevelTimeSilverMedal = MedalBox(MedalType.Silver);
        adventureLevelTimeAwardedMedal = MedalBox(MedalType.Awarded);

        adventureLevelUseTimer = Toggle(adventureScreen.RightPanel.TimerCheckbox);

        adventureLevelPlay = Button(adventureScreen.RightPanel.PlayButton);

        adventureScrollGrid = new EvtWidgetGrid();

        adventureScrollView.position = Position(adventureScreen.ScrollView.Position);
        // Grid cells take their width and height from the item rect, and the spacing from that
        // rect's x.
        adventureScrollGrid.ItemWidth = Position(adventureScreen.ScrollViewItem.Position).width;
        adventureScrollGrid.ItemHeight = Position(adventureScreen.ScrollViewItem.Position).height;
        adventureScrollGrid.ItemSpacing = Position(adventureScreen.ScrollViewItem.Position).x;
        adventureScrollGrid.position = Position(adventureScreen.ScrollView.ContentPosition);
        adventureScrollView.AddWidget(adventureScrollGrid);

        adventureLeftBackground = Label(adventureScreen.BackgroundLeft);
        adventureRightBackground = Label(adventureScreen.BackgroundRight);

        quitWindow = Window(quitScreen.Window);
        quitMessage = Label(quitScreen.Text);

        quitOk = Button(quitScreen.OKButton);
        quitCancel = Button(quitScreen.CancelButton);

        buyWindow = Window(buyScreen.Window);
        buyMessage = Label(buyScreen.Text);

        buyOK = Button(buyScreen.OKButton);
        buyCancel = Button(buyScreen.CancelButton);

        settingsFullscreenCheckbox.CheckSound = SelectSound;
        settingsFullscreenCheckbox.UnCheckSound = BackSound;
        adventureLevelUseTimer.CheckSound = SelectSound;
        adventureLevelUseTimer.UnCheckSound = BackSound;

        // Needs a selected profile to fill the grid. RepositionMedals needs the time labels
        // created above, because medal positions are derived from them.
        BuildScrollViewItems();
        RepositionMedals();
    }

    /// <summary>
    /// Replaces the grid contents with one button per level. Each button's Tag holds its zero-based
    /// index, and the button is enabled only when the level is unlocked. With no profile the grid
    /// is left as it was.
    /// </summary>
    private void BuildScrollViewItems()
    {
        if (Profiles.SelectedProfile == null)
        {
            return;
        }

        adventureScrollGrid.Items.Clear();

        for (int i = 0; i < Profiles.TotalLevelCount; i++)
        {
            var item = LevelItem(adventureScreen.ScrollViewItem);

            item.content.text = adventureScreen.LevelInfo[i].Name;
            item.content.image = adventureScreen.LevelInfo[i].Preview;
            // Level IDs are offset by 2 from the index: index 0 is ID 2.
            item.ButtonEnabled = IsLevelUnlocked(i + 2);
            item.ValueChanged += LevelButtonPressed;
            item.DoubleClick += LevelButtonDoubleClicked;
            item.Tag = i;

            adventureScrollGrid.Items.Add(item);
        }
    }

    /// <summary>
    /// Demo builds map the ID through Demo.ConvertFromLevelID before asking the profile.
    /// </summary>
    private bool IsLevelUnlocked(int levelID)
    {
        if (Demo.IsDemo)
        {
            return Profiles.IsLevelUnlocked(Demo.ConvertFromLevelID(levelID));
        }
        return Profiles.IsLevelUnlocked(levelID);
    }

    /// <summary>
    /// A double click keeps the button down and goes straight to starting that level.
    /// </summary>
    private void LevelButtonDoubleClicked(IEvtWidget sender)
    {
        EvtButtonOverlay levelButton = sender as EvtButtonOverlay;
        int tag = (int) levelButton.Tag;
        levelButton.toggleValue = true;
        SelectShipForLevel(tag);
    }

    /// <summary>
    /// Radio-button behavior: the pressed button stays down, the previously held one is released,
    /// and the details panel shows the pressed level.
    /// </summary>
    private void LevelButtonPressed(IEvtWidget sender, bool value)
    {
        EvtButtonOverlay levelButton = sender as EvtButtonOverlay;
        int tag = (int)levelButton.Tag;

        levelButton.toggleValue = true; //force button to stay down

        if (adventureLastSelectedButton != null)
        {
            adventureLastSelectedButton.toggleValue = false;
        }
        adventureLastSelectedButton = levelButton;

        PrepareLevel(tag);
    }

    /// <summary>
    /// Fills the details panel for a zero-based level index: name, description, preview, best time
    /// with a medal, the target times, and parts collected. The profile lookups use level ID =
    /// index + 2, converted in demo builds.
    /// </summary>
    private void PrepareLevel(int levelIndex)
    {
        int levelID = levelIndex+2;

        if (Demo.IsDemo)
        {
            levelID = Demo.ConvertFromLevelID(levelIndex + 2);
        }

        adventureLevelName.content.text = adventureScreen.LevelInfo[levelIndex].Name;
        adventureLevelDesc.content.text = adventureScreen.LevelInfo[levelIndex].Description;
        adventureLevelPreview.content.image = adventureScreen.LevelInfo[levelIndex].Preview;

        // No profile, or a negative ID, counts as not completed.
        bool levelNotCompleted = Profiles.SelectedProfile == null || levelID < 0 || !Profiles.IsCampainLevelCompleted(levelID);

        // Fresh copies of the content replace the labels' content before the texts below are
        // rewritten.
        adventureLevelTimeText.content = NewMainMenu.Content(adventureLevelTimeText.content);
        adventureLevelTimeNumbers.content = NewMainMenu.Content(adventureLevelTimeNumbers.content);

        // The target times are indexed by level index, not by level ID.
        TimeSpan gold = SteamService.TimeTableCampaign.Gold[levelIndex].ToTimeSpan();
        TimeSpan silver = SteamService.TimeTableCampaign.Silver[levelIndex].ToTimeSpan();

        if (levelNotCompleted)
        {
            adventureLevelTimeText.content.text = menuSettings.LevelNotCompleted;
            adventureLevelTimeNumbers.content.text = string.Empty;
            adventureLevelTimeAwardedMedal.content = GUIContent.none;
        }
        else
        {
            var userGold = Profiles.GetBestTimeCampain(levelID);
            adventureLevelTimeText.content.text = menuSettings.BestTime;
            adventureLevelTimeNumbers.content.text =  Utility.FormatTime(userGold);
          
            // The medal comes from the best time: at or under gold earns gold, otherwise at or
            // under silver earns silver, otherwise none. With gold 90 s, silver 120 s and a best
            // of 105 s, silver is awarded.
            if (userGold <= gold)
            {
                adventureLevelTimeAwardedMedal.content = adventureLevelTimeGoldMedal.content;
            }
            else if (userGold <= silver)
            {
                adventureLevelTimeAwardedMedal.content = adventureLevelTimeSilverMedal.content;
            }
            else
            {
                adventureLevelTimeAwardedMedal.content = GUIContent.none;
            }
        
        }
        // The numbers label ends up with three lines: best time (empty when not completed), gold
        // time and silver time.
        adventureLevelTimeNumbers.content.text += "\n" + Utility.FormatTime(gold) + "\n" + Utility.FormatTime(silver);

        // Sizes the label to its text. RepositionMedals places the awarded medal using this width,
        // and RepositionGUI only moves the label's x and y, so the size is kept.
        Vector2 size = adventureLevelTimeNumbers.style.CalcSize(adventureLevelTimeNumbers.content);
        adventureLevelTimeNumbers.width = size.x;
        adventureLevelTimeNumbers.height = size.y;

        adventureLevelParts.content = NewMainMenu.Content(adventureLevelParts.content);
        int partsCollected = 0;
        var collectedPartsTuple = Profiles.GetCollectedParts(levelID);
        partsCollected = collectedPartsTuple.CollectedParts;

        string partsString;

        // Pickup totals are indexed by level index, while collected parts come from the profile by
        // level ID.
        if (PickupCount[levelIndex] > 0)
        {
            partsString = menuSettings.Parts + string.Format("{0}/{1}", partsCollected, PickupCount[levelIndex]);
        }
        else
        {
            partsString = menuSettings.NoParts;    
        }

        adventureLevelParts.content.text = partsString;
        // The Play button's Tag carries the level index to PlayPressed.
        adventureLevelPlay.Tag = levelIndex;
        CurrentlySelectedLevelIndex = levelIndex;

        // Play is enabled only when the held level button is enabled, so a locked level cannot be
        // started. With no held button, the Play state is left unchanged.
        if (adventureLastSelectedButton != null)
        {
            adventureLevelPlay.buttonEnabled = adventureLastSelectedButton.ButtonEnabled;
        }
    }

    /// <summary>
    /// Every level button plays the select sound on a value change, in addition to the handlers
    /// added by BuildScrollViewItems.
    /// </summary>
    private EvtButtonOverlay LevelItem(GUILevelItemSetup setup)
    {
        var widget = new EvtButtonOverlay();
        widget.content = Content(setup.Content);
        widget.position = Position(setup.Position);
        widget.EnabledStyle = setup.Style;
        widget.DisabledStyle = setup.DisabledStyle;
        widget.OverlayStyle = setup.OverlayStyle;
        widget.ValueChanged += (sender, value) => PlaySelectSound(sender);

        return widget;
    }

    private EvtGroup Group(AspectRatioPosition aspectRatioPosition)
    {
        var widget = new EvtGroup();
        widget.position = Position(aspectRatioPosition);
        return widget;
    }

    /// <summary>
    /// Reapplies every widget position for the current aspect ratio each frame. The time numbers
    /// label gets only x and y, so the size from PrepareLevel survives.
    /// </summary>
    private void RepositionGUI()
    {
        welcomeLogo.position = Position(welcomeScreen.Logo.Position);
        welcomeButton.position = Position(welcomeScreen.Button.Position);

        mainExit.position = Position(mainScreen.ExitButton.Position);
        mainSettings.position = Position(mainScreen.SettingsButton.Position);

        mainBuyButton.position = Position(mainScreen.BuyButton.Position);

        creditsBack.position = Position(creditsScreen.BackButton.Position);

        settingsBack.position = Position(settingsScreen.BackButton.Position);
        settingsWindow.position = Position(settingsScreen.Window.Position);
        settingsProfile.position = Position(settingsScreen.ProfileButton.Position);
        settingsCancel.position = Position(settingsScreen.CancelButton.Position);
        settingsSave.position = Position(settingsScreen.SaveButton.Position);

        settingsGraphicsLabel.position = Position(settingsScreen.GraphicsLabel.Position);
        settingsGraphicsResult.position = Position(settingsScreen.GraphicsResult.Position);
        settingsGraphicsSlider.position = Position(settingsScreen.GraphicsSlider.Position);

        settingsScreenLabel.position = Position(settingsScreen.ScreenLabel.Position);
        settingsScreenResult.position = Position(settingsScreen.ScreenResult.Position);
        settingsScreenSlider.position = Position(settingsScreen.ScreenSlider.Position);

        settingsSoundLabel.position = Position(settingsScreen.SoundLabel.Position);
        settingsSoundSlider.position = Position(settingsScreen.SoundSlider.Position);

        settingsMusicLabel.position = Position(settingsScreen.MusicLabel.Position);
        settingsMusicSlider.position = Position(settingsScreen.MusicSlider.Position);

        settingsFullscreenLabel.position = Position(settingsScreen.FullscreenLabel.Position);
        settingsFullscreenCheckbox.position = Position(settingsScreen.FullscreenCheckbox.Position);

        settingsWindowLabel.position = Position(settingsScreen.SettingsLabel.Position);
        settingsProfileLabel.position = Position(settingsScreen.ProfilesLabel.Position);

        settingsBackground.position = Position(settingsScreen.Background.Position);

        shipBackground.position = Position(shipOMaticScreen.Background.Position);

        shipBack.position = Position(shipOMaticScreen.BackButton.Position);
        shipBrowse.position = Position(shipOMaticScreen.BrowseButton.Position);
        shipBuild.position = Position(shipOMaticScreen.BuildButton.Position);

        shipWindowLabel.position = Position(shipOMaticScreen.WindowLabel.Position);

        leaderboardBackground.position = Position(leaderboardScreen.Background.Position);

        leaderboardBack.position = Position(leaderboardScreen.BackButton.Position);
        leaderboardShowLeaderboards.position = Position(leaderboardScreen.BrowseButton.Position);
        leaderboardShowAchievements.position = Position(leaderboardScreen.BuildButton.Position);

        leaderboardWindowLabel.position = Position(leaderboardScreen.WindowLabel.Position);

        adventureBack.position = Position(adventureScreen.BackButton.Position);

        adventureLevelGroup.position = Position(adventureScreen.RightPanel.Rect);

        adventureTitle.position = Position(adventureScreen.Title.Position);
        adventureWindow.position = Position(adventureScreen.Window.Position);

        adventureLevelName.position         = Position(adventureScreen.RightPanel.NameLabel.Position);
        adventureLevelDesc.position         = Position(adventureScreen.RightPanel.DescriptionLabel.Position);
        adventureLevelPreview.position      = Position(adventureScreen.RightPanel.PreviewImage.Position);
        adventureLevelParts.position        = Position(adventureScreen.RightPanel.PartsLabel.Position);
        adventureLevelTimeText.position     = Position(adventureScreen.RightPanel.TimeLabelText.Position);
        Rect position = Position(adventureScreen.RightPanel.TimeLabelNumbers.Position);
        adventureLevelTimeNumbers.x = position.x;
        adventureLevelTimeNumbers.y = position.y;
        adventureLevelUseTimer.position     = Position(adventureScreen.RightPanel.TimerCheckbox.Position);
        adventureLevelPlay.position         = Position(adventureScreen.RightPanel.PlayButton.Position);

        // The medals are derived from the time label positions, so they must be placed after those
        // labels.
        RepositionMedals();

        adventureScrollView.position = Position(adventureScreen.ScrollView.Position);
        adventureScrollGrid.ItemWidth = Position(adventureScreen.ScrollViewItem.Position).width;
        adventureScrollGrid.ItemHeight = Position(adventureScreen.ScrollViewItem.Position).height;
        adventureScrollGrid.ItemSpacing = Position(adventureScreen.ScrollViewItem.Position).x;
        adventureScrollGrid.position = Position(adventureScreen.ScrollView.ContentPosition);

        adventureLeftBackground.position = Position(adventureScreen.BackgroundLeft.Position);
        adventureRightBackground.position = Position(adventureScreen.BackgroundRight.Position);

        quitCancel.position = Position(quitScreen.CancelButton.Position);
        quitOk.position = Position(quitScreen.OKButton.Position);
        quitMessage.position = Position(quitScreen.Text.Position);
        quitWindow.position = Position(quitScreen.Window.Position);

        buyCancel.position = Position(buyScreen.CancelButton.Position);
        buyOK.position = Position(buyScreen.OKButton.Position);
        buyMessage.position = Position(buyScreen.Text.Position);
        buyWindow.position = Position(buyScreen.Window.Position);
    }

    /// <summary>
    /// The gold medal sits at the time-text label's origin plus padding, with the gold texture's
    /// size. Silver sits one RowOffset lower, and the awarded medal sits right of the numbers
    /// label. With the label at (100,200), padding (10,5) and RowOffset 20, gold is at (110,205)
    /// and silver at (110,225).
    /// </summary>
    private void RepositionMedals()
    {
        var medals = adventureScreen.RightPanel.Medals;
        var goldMedal = adventureLevelTimeText.position;
        goldMedal.width = medals.GoldMedal.width;
        goldMedal.height = medals.GoldMedal.height;
        goldMedal.x += medals.GoldSilverPaddingX;
        goldMedal.y += medals.GoldSilverPaddingY;
        adventureLevelTimeGoldMedal.position = goldMedal;

        goldMedal.y += medals.RowOffset;
        adventureLevelTimeSilverMedal.position = goldMedal;

        var awardedMedal = adventureLevelTimeNumbers.position;
        awardedMedal.width = medals.GoldMedal.width;
        awardedMedal.height = medals.GoldMedal.height;
        // With the numbers label at x 300, width 80 and AwardedPaddingX 12, the awarded medal goes
        // to x 392.
        awardedMedal.x += adventureLevelTimeNumbers.width + medals.AwardedPaddingX;
        awardedMedal.y += medals.AwardedPaddingY;
        adventureLevelTimeAwardedMedal.position = awardedMedal;

    }

    /// <summary>
    /// Overrides the setup's range so slider values are indices into resolutions. The initial value
    /// is the current screen resolution's index, which LoadSettings later overwrites with the
    /// stored choice.
    /// </summary>
    private EvtDiscreteSlider ResolutionSlider(GUIDiscreteSliderSetup setup)
    {
        setup.Start = 0;
        setup.End = resolutions.Length;
        setup.Size = 1;
        setup.Value = GetResolutionId();
        var slider = DiscreteSlider(setup);
        return slider;

    }

    /// <summary>
    /// Compares whole Resolution values, including refresh rate, with the current screen
    /// resolution. Returns 0 when there is no exact match.
    /// </summary>
    private int GetResolutionId()
    {
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].Equals(Screen.currentResolution))
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Top-level widgets are registered with EvtWidgetManager, which updates and draws them. Child
    /// widgets go into their parent window or group instead.
    /// </summary>
    private void AddWidgets()
    {
        EvtWidgetManager.AddWidget(welcomeLogo);
        EvtWidgetManager.AddWidget(welcomeButton);

        EvtWidgetManager.AddWidget(mainExit);
        EvtWidgetManager.AddWidget(mainSettings);

        EvtWidgetManager.AddWidget(mainBuyButton);

        EvtWidgetManager.AddWidget(creditsBack);

        EvtWidgetManager.AddWidget(settingsBack);
        EvtWidgetManager.AddWidget(settingsWindow);

        settingsWindow.AddWidget(settingsBackground);
        settingsWindow.AddWidget(settingsProfile);      
        settingsWindow.AddWidget(settingsCancel);
        settingsWindow.AddWidget(settingsSave);

        settingsWindow.AddWidget(settingsGraphicsLabel);
        settingsWindow.AddWidget(settingsGraphicsResult);
        settingsWindow.AddWidget(settingsGraphicsSlider);

        settingsWindow.AddWidget(settingsScreenLabel);
        settingsWindow.AddWidget(settingsScreenResult);
        settingsWindow.AddWidget(settingsScreenSlider);

        settingsWindow.AddWidget(settingsSoundLabel);
        settingsWindow.AddWidget(settingsSoundSlider);

        settingsWindow.AddWidget(settingsMusicLabel);
        settingsWindow.AddWidget(settingsMusicSlider);

        settingsWindow.AddWidget(settingsFullscreenLabel);
        settingsWindow.AddWidget(settingsFullscreenCheckbox);

        settingsWindow.AddWidget(settingsWindowLabel);
        settingsWindow.AddWidget(settingsProfileLabel);

        EvtWidgetManager.AddWidget(shipBackground);

        EvtWidgetManager.AddWidget(shipBack);
        EvtWidgetManager.AddWidget(shipBrowse);
        EvtWidgetManager.AddWidget(shipBuild);

        EvtWidgetManager.AddWidget(shipWindowLabel);

        EvtWidgetManager.AddWidget(leaderboardBackground);

        EvtWidgetManager.AddWidget(leaderboardBack);
        EvtWidgetManager.AddWidget(leaderboardShowLeaderboards);
        EvtWidgetManager.AddWidget(leaderboardShowAchievements);

        EvtWidgetManager.AddWidget(leaderboardWindowLabel);

        EvtWidgetManager.AddWidget(adventureWindow);
        adventureWindow.AddWidget(adventureLeftBackground);
        adventureWindow.AddWidget(adventureRightBackground);
        adventureWindow.AddWidget(adventureTitle);
        adventureWindow.AddWidget(adventureScrollView);
        adventureWindow.AddWidget(adventureLevelGroup);
        adventureWindow.AddWidget(adventureBack);

        adventureLevelGroup.Add(adventureLevelName);
        adventureLevelGroup.Add(adventureLevelDesc);
        adventureLevelGroup.Add(adventureLevelPreview);
        adventureLevelGroup.Add(adventureLevelParts);
        adventureLevelGroup.Add(adventureLevelTimeText);
        adventureLevelGroup.Add(adventureLevelTimeNumbers);
        adventureLevelGroup.Add(adventureLevelTimeGoldMedal);
        adventureLevelGroup.Add(adventureLevelTimeSilverMedal);
        adventureLevelGroup.Add(adventureLevelTimeAwardedMedal);
        adventureLevelGroup.Add(adventureLevelUseTimer);
        adventureLevelGroup.Add(adventureLevelPlay);

        quitWindow.AddWidget(quitMessage);

        quitWindow.AddWidget(quitOk);
        quitWindow.AddWidget(quitCancel);

        EvtWidgetManager.AddWidget(quitWindow);

        buyWindow.AddWidget(buyMessage);

        buyWindow.AddWidget(buyOK);
        buyWindow.AddWidget(buyCancel);

        EvtWidgetManager.AddWidget(buyWindow);
    }

    /// <summary>
    /// Takes the widgets back out of the shared manager and their parents, so a later menu instance
    /// does not find them.
    /// </summary>
    private void RemoveWidgets()
    {
        EvtWidgetManager.RemoveWidget(welcomeLogo);
        EvtWidgetManager.RemoveWidget(welcomeButton);

        EvtWidgetManager.RemoveWidget(mainExit);
        EvtWidgetManager.RemoveWidget(mainSettings);
        
        EvtWidgetManager.RemoveWidget(mainBuyButton);

        EvtWidgetManager.RemoveWidget(creditsBack);
        
        EvtWidgetManager.RemoveWidget(settingsBack);
        
        settingsWindow.RemoveWidget(settingsProfile);      
        settingsWindow.RemoveWidget(settingsCancel);
        settingsWindow.RemoveWidget(settingsSave);

        settingsWindow.RemoveWidget(settingsGraphicsLabel);
        settingsWindow.RemoveWidget(settingsGraphicsResult);
        settingsWindow.RemoveWidget(settingsGraphicsSlider);
        
        settingsWindow.RemoveWidget(settingsScreenLabel);
        settingsWindow.RemoveWidget(settingsScreenResult);
        settingsWindow.RemoveWidget(settingsScreenSlider);

        settingsWindow.RemoveWidget(settingsSoundLabel);
        settingsWindow.RemoveWidget(settingsSoundSlider);

        settingsWindow.RemoveWidget(settingsMusicLabel);
        settingsWindow.RemoveWidget(settingsMusicSlider);

        settingsWindow.RemoveWidget(settingsFullscreenLabel);
        settingsWindow.RemoveWidget(settingsFullscreenCheckbox);

        settingsWindow.RemoveWidget(settingsBackground);

        EvtWidgetManager.RemoveWidget(settingsWindow);

        EvtWidgetManager.RemoveWidget(leaderboardWindowLabel);
        EvtWidgetManager.RemoveWidget(leaderboardBackground);

        EvtWidgetManager.RemoveWidget(leaderboardBack);
        EvtWidgetManager.RemoveWidget(leaderboardShowLeaderboards);
        EvtWidgetManager.RemoveWidget(leaderboardShowAchievements);

        EvtWidgetManager.RemoveWidget(shipWindowLabel);

        EvtWidgetManager.RemoveWidget(shipBackground);

        EvtWidgetManager.RemoveWidget(shipBack);
        EvtWidgetManager.RemoveWidget(shipBrowse);
        EvtWidgetManager.RemoveWidget(shipBuild);

        adventureWindow.RemoveWidget(adventureBack);
        
        adventureLevelGroup.Remove(adventureLevelName);
        adventureLevelGroup.Remove(adventureLevelDesc);
        adventureLevelGroup.Remove(adventureLevelPreview);
        adventureLevelGroup.Remove(adventureLevelParts);
        adventureLevelGroup.Remove(adventureLevelTimeText);
        adventureLevelGroup.Remove(adventureLevelTimeNumbers);
        adventureLevelGroup.Remove(adventureLevelTimeGoldMedal);
        adventureLevelGroup.Remove(adventureLevelTimeSilverMedal);
        adventureLevelGroup.Remove(adventureLevelTimeAwardedMedal);
        adventureLevelGroup.Remove(adventureLevelUseTimer);
        adventureLevelGroup.Remove(adventureLevelPlay);

        adventureScrollView.RemoveWidget(adventureLevelGroup);

        adventureWindow.RemoveWidget(adventureTitle);
        adventureWindow.RemoveWidget(adventureScrollView);

        EvtWidgetManager.RemoveWidget(adventureWindow);

        EvtWidgetManager.RemoveWidget(quitWindow);
        EvtWidgetManager.RemoveWidget(buyWindow);
    }

    #endregion

    #region Event Binders

    /// <summary>
    /// Each button gets its action and a sound. Handlers run in subscription order, so the action
    /// runs before the sound.
    /// </summary>
    private void BindEvents()
    {
        welcomeButton.Pressed += On_WelcomeButton_Pressed;
        welcomeButton.Pressed += PlayAcceptSound;
        mainExit.Pressed += On_MainExit_Pressed;
        mainExit.Pressed += PlayBackSound;
        mainSettings.Pressed += On_MainSettings_Pressed;
        mainSettings.Pressed += PlayAcceptSound;
        mainBuyButton.Pressed += On_Buy_Pressed;
        mainBuyButton.Pressed += PlayAcceptSound;
        creditsBack.Pressed += On_CreditsBack_Pressed;
        creditsBack.Pressed += PlayBackSound;
        settingsBack.Pressed += On_SettingsBack_Pressed;
        settingsBack.Pressed += PlayBackSound;
        settingsProfile.Pressed += On_SettingsProfile_Pressed;
        settingsProfile.Pressed += PlayAcceptSound;
        settingsCancel.Pressed += On_SettingsCancel_Pressed;
        settingsCancel.Pressed += PlayBackSound;

        settingsGraphicsSlider.ValueChanged += On_SettingsGraphicsSlider_ValueChanged;
        settingsScreenSlider.ValueChanged += On_SettingsScreenSlider_ValueChanged;
        settingsSoundSlider.ValueChanged += On_SettingsSoundSlider_ValueChanged;
        settingsMusicSlider.ValueChanged += On_SettingsMusicSlider_ValueChanged;
        
        settingsFullscreenCheckbox.ValueChanged += On_SettingsFullscreenCheckbox_ValueChanged;

        settingsSave.Pressed += On_SettingsSave_Pressed;
        settingsSave.Pressed += PlaySelectSound;
        
        shipBack.Pressed += On_ShipBack_Pressed;
        shipBack.Pressed += PlayBackSound;
        shipBrowse.Pressed += On_ShipBrowse_Pressed;
        shipBrowse.Pressed += PlayAcceptSound;
        shipBuild.Pressed += On_ShipBuild_Pressed;
        shipBuild.Pressed += PlayAcceptSound;                 

        leaderboardBack.Pressed += On_LeaderboardBack_Pressed;
        leaderboardBack.Pressed += PlayBackSound;
        leaderboardShowLeaderboards.Pressed += On_LeaderboardShowLeaderboards_Pressed;
        leaderboardShowLeaderboards.Pressed += PlayBackSound;
        leaderboardShowAchievements.Pressed += On_LeaderboardShowAchievements_Pressed;
        leaderboardShowAchievements.Pressed += PlayBackSound;

        adventureBack.Pressed += On_AdventureBack_Pressed;
        adventureBack.Pressed += PlayBackSound;
        adventureLevelPlay.Pressed += PlayPressed;
        adventureLevelPlay.Pressed += PlayAcceptSound;
        adventureLevelUseTimer.ValueChanged += UseTimerChanged;

        quitOk.Pressed += On_QuitOK_Pressed;
        quitOk.Pressed += PlayAcceptSound;
        quitCancel.Pressed += On_QuitCancel_Pressed;
        quitCancel.Pressed += PlayBackSound;

        buyOK.Pressed += On_BuyOK_Pressed;
        buyOK.Pressed += PlayAcceptSound;
        buyCancel.Pressed += On_BuyCancel_Pressed;
        buyCancel.Pressed += PlayBackSound;
    }

    /// <summary>
    /// Also called by LoadLevel, so menu buttons stop acting while the music fades before a level
    /// loads.
    /// </summary>
    private void UnbindEvents()
    {
        welcomeButton.Pressed -= On_WelcomeButton_Pressed;
        mainExit.Pressed -= On_MainExit_Pressed;
        mainSettings.Pressed -= On_MainSettings_Pressed;
        mainBuyButton.Pressed -= On_Buy_Pressed;
        creditsBack.Pressed -= On_CreditsBack_Pressed;
        settingsBack.Pressed -= On_SettingsBack_Pressed;
        settingsProfile.Pressed -= On_SettingsProfile_Pressed;
        settingsCancel.Pressed -= On_SettingsCancel_Pressed;

        settingsGraphicsSlider.ValueChanged -= On_SettingsGraphicsSlider_ValueChanged;
        settingsScreenSlider.ValueChanged -= On_SettingsScreenSlider_ValueChanged;
        settingsSoundSlider.ValueChanged -= On_SettingsSoundSlider_ValueChanged;
        settingsMusicSlider.ValueChanged -= On_SettingsMusicSlider_ValueChanged;

        settingsFullscreenCheckbox.ValueChanged -= On_SettingsFullscreenCheckbox_ValueChanged;

        settingsSave.Pressed -= On_SettingsSave_Pressed;

        shipBack.Pressed -= On_ShipBack_Pressed;
        shipBrowse.Pressed -= On_ShipBrowse_Pressed;
        shipBuild.Pressed -= On_ShipBuild_Pressed;

        leaderboardBack.Pressed -= On_LeaderboardBack_Pressed;
        leaderboardShowLeaderboards.Pressed -= On_LeaderboardShowLeaderboards_Pressed;
        leaderboardShowAchievements.Pressed -= On_LeaderboardShowAchievements_Pressed;

        adventureBack.Pressed -= PlayBackSound;
        adventureBack.Pressed -= On_AdventureBack_Pressed;
        adventureLevelPlay.Pressed -= PlayPressed;
        adventureLevelPlay.Pressed -= PlayAcceptSound;
        adventureLevelUseTimer.ValueChanged -= UseTimerChanged;

        quitOk.Pressed -= On_QuitOK_Pressed;
        quitCancel.Pressed -= On_QuitCancel_Pressed;
    }

    #endregion

    private void PlayAcceptSound(IEvtWidget sender)
    {
        AcceptSound.Play();
    }

    private void PlayBackSound(IEvtWidget sender)
    {
        BackSound.Play();
    }

    private void PlaySelectSound(IEvtWidget sender)
    {
        SelectSound.Play();
    }

    /// <summary>
    /// The Tag is the level index that PrepareLevel stored on the Play button.
    /// </summary>
    private void PlayPressed(IEvtWidget sender)
    {
        EvtButton levelButton = sender as EvtButton;
        int tag = (int)levelButton.Tag;
        SelectShipForLevel(tag);
        
    }

    /// <summary>
    /// Does nothing while Play is disabled. It clears mission data, sets unlocked parts mode, and
    /// then either opens ship selection or starts the level with the current campaign ship.
    /// </summary>
    private void SelectShipForLevel(int selectedLevelIndex)
    {
        if (!adventureLevelPlay.buttonEnabled)
        {
            return;
        }
        
        levelToLoad = selectedLevelIndex;

        LevelMetaData.CurrentMissionData = null;        
        Profiles.ModuleTracker.Mode = ShipParts.Unlocked;
            
        // The unconverted ID, index + 2, is what ShouldEnableShipSelection expects.
        int nextLevelID = levelToLoad + 2;

        if (ShouldEnableShipSelection(nextLevelID))
        {
            HideAll();

            shipSelectionScreen.Show(OnShipSelected, OnShipSelectionCanceled, true);

            return;
        }

        OnShipSelected(ShipBlueprint.CurrentCampainShip);        
    }

    /// <summary>
    /// Ship selection is offered past an early cutoff, or once the cutoff level is completed. The
    /// cutoff is ID 3 in demo builds and ID 4 otherwise. In a full build, ID 5 always qualifies,
    /// while ID 3 qualifies only after level 4 is completed.
    /// </summary>
    public static bool ShouldEnableShipSelection(int levelIndexToLoad)
    {
        if (Demo.IsDemo)
        {
            if (levelIndexToLoad > 3 || Profiles.IsCampainLevelCompleted(3))
            {
                return true;
            }
        }
        else if (levelIndexToLoad > 4 || Profiles.IsCampainLevelCompleted(4))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The chosen blueprint is not used here; the level stored in levelToLoad starts.
    /// </summary>
    private void OnShipSelected(ShipBlueprint loadedShipBlueprint)
    {
        StartCoroutine(LoadLevel(levelToLoad));
    }

    /// <summary>
    /// Clears the pending level and returns to the adventure screen.
    /// </summary>
    private void OnShipSelectionCanceled()
    {
        levelToLoad = -1;
        SetState(MenuState.Adventure);
    }

    /// <summary>
    /// Locks the timer toggle and unbinds the menu handlers, then waits for the music fade to
    /// finish. Index 0 loads its movie scene by name; any other index shows the intro text for its
    /// level ID, converted in demo builds.
    /// </summary>
    IEnumerator LoadLevel(int i)
    {
        adventureLevelUseTimer.toggleEnabled = false;
        UnbindEvents();

        yield return StartCoroutine(FadeMusic());
      
        GameTimer.Visible = adventureLevelUseTimer.toggleValue;
        if (i == 0)
        {
            Application.LoadLevel("Level1Movie");
        }
        else
        {
            int levelID = i + 2;
            if (Demo.IsDemo)
            {
                levelID = Demo.ConvertFromLevelID(levelID);
            }
            LevelIntroText.ShowIntro(levelID);
        }
    }

    /// <summary>
    /// Returns the helper's coroutine, which LoadLevel yields on so the level starts only after the
    /// volume reaches 0.
    /// </summary>
    public IEnumerator FadeMusic()
    {
        return CoHelper.LerpMember(1f, 0, MusicFadeTime, Music, "MaxVolume");
    }

    #region Widget Visibility

    private void ShowWelcome(bool state)
    {
        welcomeButton.enabled = state;
        welcomeLogo.enabled = state;
    }

    /// <summary>
    /// The Buy button is shown only in demo builds. Showing Main rebuilds the level buttons, so
    /// unlocks earned meanwhile appear.
    /// </summary>
    private void ShowMain(bool state)
    {
        mainExit.enabled = state;
        mainSettings.enabled = state;

        if(Demo.IsDemo)
        {
            mainBuyButton.enabled = state;
        }
        else
        {
            mainBuyButton.enabled = false;
        }
        if (state)
        {
            BuildScrollViewItems();
        }
    }

    private void ShowCredits(bool state)
    {
        creditsBack.enabled = state;
    }

    /// <summary>
    /// Also drives settingsWindowActive, which gates both keyboard input methods.
    /// </summary>
    private void ShowSettings(bool state)
    {
        settingsWindowActive = state;
        settingsBack.enabled = state;
        settingsWindow.enabled = state;
    }

    private void ShowBuy(bool state)
    {
        buyWindow.enabled = state;
    }

    /// <summary>
    /// Hiding is only requested when the VR screen is active.
    /// </summary>
    private void ShowVR(bool state)
    {
        if (state)
        {
            this.VRScreen.Show();
        }
        else if (this.VRScreen.IsActive)
        {
            this.VRScreen.Hide();
        }
    }

    private void ShowLeaderboard(bool state)
    {
        leaderboardWindowLabel.enabled = state;

        leaderboardBackground.enabled = state;

        leaderboardBack.enabled = state;
        leaderboardShowLeaderboards.enabled = state;
        leaderboardShowAchievements.enabled = state;
    }
    
    private void ShowShipOMatic(bool state)
    {
        shipWindowLabel.enabled = state;

        shipBackground.enabled = state;

        shipBack.enabled = state;
        shipBrowse.enabled = state;
        shipBuild.enabled = state;
    }

    private void ShowAdventure(bool state)
    {
        adventureBack.enabled = state;
       adventureWindow.enabled = state;
    }

    private void ShowQuit(bool state)
    {
        quitWindow.enabled = state;
    }

    /// <summary>
    /// Only opens the create dialog. ProfileCreated hides it again, and HideAll does not touch it.
    /// </summary>
    private void ShowCreateProfile(bool state)
    {
        if (state)
        {
            GUIDialogs.CreateDialog.ShowCreate(ProfileCreated, false, AcceptSound, BackSound);
        }
    }

    /// <summary>
    /// Switches every screen's widgets off and hides the VR screen if it is active. SetState calls
    /// this before showing the next screen.
    /// </summary>
    internal void HideAll()
    {
        ShowAdventure(false);
        ShowCredits(false);
        ShowMain(false);
        ShowSettings(false);
        ShowShipOMatic(false);
        ShowWelcome(false);
        ShowQuit(false);
        ShowBuy(false);
        ShowLeaderboard(false);
        ShowVR(false);
    }

    #endregion

    #region GUISetup to Evt__ Converters
    /// <summary>
    /// The skin comes from the vertical scrollbar style's Skin, so that style must be set in the
    /// setup.
    /// </summary>
    public static EvtScrollview ScrollView(GUIScrollViewSetup setup)
    {
        var sv = new EvtScrollview();
        sv.alwaysShowHorizontal = setup.AlwaysHorizontal;
        sv.alwaysShowVertical = setup.AlwaysVertical;
        sv.autoResize = setup.AutoResize;
        sv.contentRect = Position(setup.ContentPosition);
        sv.position = Position(setup.Position);
        sv.verticalScrollbar = setup.VerticalScrollbarStyle;
        sv.horizontalScrollbar = setup.HorizontalScrollbarStyle;
        sv.activeSkin = setup.VerticalScrollbarStyle.Skin;
        return sv;
    }

    private EvtGroup Chapters(object setup)
    {
        var group = new EvtGroup();

        return group;
    }

    /// <summary>
    /// Copies the setup's styles, range, step size, value, id and orientation into a new slider,
    /// and resolves its position for the current aspect ratio.
    /// </summary>
    public static EvtDiscreteSlider DiscreteSlider(GUIDiscreteSliderSetup setup)
    {
        var slider = new EvtDiscreteSlider();
        slider.thumb = setup.ThumbStyle;
        slider.slider = setup.SliderStyle;
        slider.size = setup.Size;
        slider.start = setup.Start;
        slider.end = setup.End;
        slider.value = setup.Value;
        slider.id = setup.Id;
        slider.isHorizontal = setup.Horizontal;
        slider.position = Position(setup.Position);

        return slider;
    }

    public static EvtWindow Window(GUIWindowSetup setup)
    {
        var widget = new EvtWindow();
        widget.position = Position(setup.Position);
        widget.WindowStyle = setup.Style;
        widget.TitleContent = Content(setup.Content);
        widget.Movable = setup.Movable;
        return widget;
    }

    public static EvtToggle Toggle(GUIBaseSetup setup)
    {
        var widget = new EvtToggle();
        widget.content = Content(setup.Content);
        widget.position = Position(setup.Position);
        widget.style = setup.Style;
        return widget;
    }

    public static EvtSlider Slider(GUISliderSetup setup)
    {
        var widget = new EvtSlider();
        widget.thumb = setup.ThumbStyle;
        widget.slider = setup.SliderStyle;
        widget.size = setup.Size;
        widget.start = setup.Start;
        widget.end = setup.End;
        widget.value = setup.Value;
        widget.id = setup.Id;
        widget.isHorizontal = setup.Horizontal;
        widget.position = Position(setup.Position);

        return widget;
    }

    public static EvtLabel Label(GUIBaseSetup setup)
    {
        var widget = new EvtLabel();
        widget.content = Content(setup.Content);
        widget.position = Position(setup.Position);
        widget.style = setup.Style;
        return widget;
    }

    public static EvtTextField TextField(GUIBaseSetup setup)
    {
        EvtTextField widget = new EvtTextField();
        widget.text = setup.Content.text;
        widget.position = Position(setup.Position);
        widget.style = setup.Style;
        return widget;
    }

    public static EvtBox Box(GUIBaseSetup setup)
    {
        EvtBox widget = new EvtBox();
        widget.content = Content(setup.Content);
        widget.position = Position(setup.Position);
        widget.style = setup.Style;
        return widget;
    }

    /// <summary>
    /// Uses a blank style so only the medal image shows. The awarded box starts empty and receives
    /// the gold or silver content in PrepareLevel.
    /// </summary>
    private EvtBox MedalBox(MedalType medal)
    {
        EvtBox widget = new EvtBox();
        widget.style = new GUIStyle();
        if (medal == MedalType.Awarded)
        {
            widget.content = GUIContent.none;
            return widget;
        }

        if (medal == MedalType.Gold)
        {
            widget.content = new GUIContent(adventureScreen.RightPanel.Medals.GoldMedal);
        }
        else
        {
            widget.content = new GUIContent(adventureScreen.RightPanel.Medals.SilverMedal);
        }
        return widget;
    }

    /// <summary>
    /// Copies the content and adds TimedTooltip.TooltipPrefix to a non-empty tooltip that lacks it.
    /// "Save" becomes prefix plus "Save"; an already prefixed or empty tooltip is left as it is.
    /// </summary>
    public static GUIContent Content(GUIContent src)
    {
        GUIContent guiContent = new GUIContent(src);
        
        if (!string.IsNullOrEmpty(guiContent.tooltip) && guiContent.tooltip[0] != TimedTooltip.TooltipPrefix)
        {
            guiContent.tooltip = TimedTooltip.TooltipPrefix + guiContent.tooltip;
        }

        return guiContent;
    }

    /// <summary>
    /// Resolves an aspect-ratio-relative position into a screen rect for the widget manager's
    /// current aspect ratio.
    /// </summary>
    public static Rect Position(AspectRatioPosition pos)
    {
        return pos.GetPosition(EvtWidgetManager.AspectRatio);
    }

    /// <summary>
    /// This overload sets only the enabled style; the GUIButtonSetup overload below also sets the
    /// disabled style. Which one runs depends on the setup's static type.
    /// </summary>
    public static EvtButton Button(GUIBaseSetup setup)
    {
        EvtButton widget = new EvtButton();
        widget.content = Content(setup.Content);
        widget.position = Position(setup.Position);
        widget.enabledStyle = setup.Style;
        return widget;
    }

    public static EvtButton Button(GUIButtonSetup setup)
    {
        EvtButton widget = new EvtButton();
        widget.content = Content(setup.Content);
        widget.position = Position(setup.Position);
        widget.enabledStyle = setup.EnabledStyle;
        widget.disabledStyle = setup.DisabledStyle;
        return widget;
    }
    #endregion

    /// <summary>
    /// Selects the image for MedalBox. Awarded starts blank.
    /// </summary>
    private enum MedalType
    {
        Gold,
        Silver,
        Awarded,
    }

    /// <summary>
    /// Every value has a camera locator case and a visibility case in SetState.
    /// </summary>
    public enum MenuState
    {
        Splash,
        Main,
        Credits,
        Adventure,
        ShipBuilder,
        ShipBrowser,
        Settings,
        Quit,
        Buy,
        Leaderboard,
        CreateProfile,
        VR,
    }

}

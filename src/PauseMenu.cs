/*
 * Runs the in-game pause menu: a pause key or button toggles a paused state that freezes
 * Time.timeScale, pauses GameTimer, lowers music, blurs the camera and shows a dimmed menu. Start
 * builds every widget from language-switcher layouts, then hides them, wires events and loads
 * saved settings; Update polls input each frame and repositions widgets. Restart, Main Menu and
 * Quit open one shared confirm dialog whose OK and Cancel actions are swapped in through two
 * delegates. The settings screen edits resolution, quality, fullscreen and volumes, persisting
 * them through PlayerPrefs. Pause state is a static flag that other code can read.
 */
using System;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
  public KeyCode PauseKey = KeyCode.Escape;

  /// <summary>
  /// Multiplier applied to Sound.MusicVolume while paused; the unscaled volume is kept in
  /// musicVolume so resuming can restore it. For example, music 0.8 with factor 0.5 plays at 0.4 in
  /// the menu.
  /// </summary>
  public float MusicVolumeFactor = 1f;

  public GUISSettings_LanguageSwitcher settingsScreenLS;

  public GUISkin Skin;

  public Sound AcceptSound;

  public Sound BackSound;

  public Sound SelectSound;

  public Sound PauseSound;

  public Sound UnPauseSound;

  public Sound ClickSound;

  /// <summary>
  /// Static, so the pause state is shared by every instance and readable through Paused without a
  /// reference to this component.
  /// </summary>
  private static bool paused;

  private GUISSettings settingsScreen;

  /// <summary>
  /// Music volume as it was before the pause scaling; ResumeGame and settings Cancel write it back
  /// to Sound.MusicVolume.
  /// </summary>
  private float musicVolume;

  /// <summary>
  /// Time.timeScale saved by PauseGame just before it sets the scale to 0, so ResumeGame returns to
  /// the prior speed rather than to 1.
  /// </summary>
  private float timeScaleState;

  /// <summary>
  /// Blur component added to the camera on pause; it is destroyed on resume by either the Pause key
  /// path or the Resume button.
  /// </summary>
  private Component effect;

  /// <summary>
  /// Action run by the confirm dialog's OK button; each menu handler that opens the dialog assigns
  /// it before the dialog can be pressed.
  /// </summary>
  private Action OK;

  private Action Cancel;

  public GUISPauseConfirm_LanguageSwitcher pauseConfirmRestartLS;

  public GUISPauseConfirm_LanguageSwitcher pauseConfirmQuitGameLS;

  public GUISPauseConfirm_LanguageSwitcher pauseConfirmMainMenuLS;

  public GUISPauseMenu_LanguageSwitcher pauseMenuLS;

  private GUISPauseConfirm pauseConfirmRestart;

  private GUISPauseConfirm pauseConfirmQuitGame;

  private GUISPauseConfirm pauseConfirmMainMenu;

  private GUISPauseMenu pauseMenu;

  /// <summary>
  /// Selects which layout RepositionGUI reapplies to the shared confirm widgets every frame.
  /// </summary>
  private ConfirmDialogType confirmDialogType;

  private EvtSkin guiSkin;

  private EvtLabel guiFullscreenDimmer;

  private EvtButton settingsBack;

  private EvtWindow settingsWindow;

  private EvtButton settingsCancel;

  private EvtButton settingsSave;

  private EvtLabel settingsGraphicsLabel;

  private EvtLabel settingsGraphicsResult;

  private EvtDiscreteSlider settingsGraphicsSlider;

  private EvtLabel settingsScreenLabel;

  private EvtLabel settingsScreenResult;

  private EvtDiscreteSlider settingsScreenSlider;

  private EvtLabel settingsSoundLabel;

  private EvtSlider settingsSoundSlider;

  private EvtLabel settingsMusicLabel;

  private EvtSlider settingsMusicSlider;

  private EvtLabel settingsFullscreenLabel;

  private EvtToggle settingsFullscreenCheckbox;

  private EvtLabel settingsWindowLabel;

  private EvtLabel settingsBackground;

  /// <summary>
  /// Snapshot of Screen.resolutions taken in Start; the screen slider's value is an index into this
  /// array.
  /// </summary>
  private Resolution[] resolutions;

  private EvtBox guiFrame;

  private EvtButton guiResume;

  private EvtButton guiRestart;

  private EvtButton guiSettings;

  private EvtButton guiMainMenu;

  private EvtButton guiQuit;

  private EvtCenterWidgets guiAlign;

  private EvtBox guiConfirmFrame;

  private EvtButton guiConfirmOk;

  private EvtButton guiConfirmCancel;

  private EvtCenterWidgets guiConfirmAlign;

  private EvtLabel guiConfirmInformationText;

  /// <summary>
  /// Static gate checked only when entering the pause; resuming through the Pause key ignores it.
  /// </summary>
  public static bool AllowPause = true;

  public static bool Paused
  {
    get
    {
      return paused;
    }
  }

  /// <summary>
  /// Order matters: layouts and Skin must be set before CreateGUI reads styles, and resolutions
  /// must be filled before ResolutionSlider sizes the screen slider from it.
  /// </summary>
  private void Start()
  {
    // The language-switcher references are stored in the fields that the builder and reposition
    // code read from.
    settingsScreen = settingsScreenLS;
    pauseConfirmRestart = pauseConfirmRestartLS;
    pauseConfirmQuitGame = pauseConfirmQuitGameLS;
    pauseConfirmMainMenu = pauseConfirmMainMenuLS;
    pauseMenu = pauseMenuLS;
    Skin = pauseMenu.Skin;
    resolutions = Screen.resolutions;
    // Clears the static flag, which otherwise keeps its value from a previous scene instance.
    paused = false;
    // Every widget must exist before the hide, add, bind and load calls below touch them.
    CreateGUI();
    HideGUI();
    HideConfirm();
    AddWidgets();
    BindEvents();
    ShowSettings(false);
    // Runs last so the sliders and checkbox already exist when saved values are written into them.
    LoadSettings();
  }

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
  /// Toggles the settings window and its separate back button together; the window's children
  /// follow the window.
  /// </summary>
  private void ShowSettings(bool state)
  {
    settingsBack.enabled = state;
    settingsWindow.enabled = state;
  }

  /// <summary>
  /// Back and Cancel both play the back sound in addition to their own handler; Save also plays the
  /// select sound.
  /// </summary>
  private void BindEvents()
  {
    settingsBack.Pressed += On_SettingsBack_Pressed;
    settingsBack.Pressed += PlayBackSound;
    settingsCancel.Pressed += On_SettingsCancel_Pressed;
    settingsCancel.Pressed += PlayBackSound;
    settingsGraphicsSlider.ValueChanged += On_SettingsGraphicsSlider_ValueChanged;
    settingsScreenSlider.ValueChanged += On_SettingsScreenSlider_ValueChanged;
    settingsSoundSlider.ValueChanged += On_SettingsSoundSlider_ValueChanged;
    settingsMusicSlider.ValueChanged += On_SettingsMusicSlider_ValueChanged;
    settingsFullscreenCheckbox.ValueChanged += On_SettingsFullscreenCheckbox_ValueChanged;
    settingsSave.Pressed += On_SettingsSave_Pressed;
    settingsSave.Pressed += PlaySelectSound;
  }

  private void On_SettingsBack_Pressed(IEvtWidget sender)
  {
    ShowSettings(false);
    ShowGUI();
  }

  /// <summary>
  /// After ApplySettings writes the slider value to Sound.MusicVolume, that value becomes the new
  /// unscaled volume to restore on resume, and the menu scaling is reapplied because the game is
  /// still paused.
  /// </summary>
  private void On_SettingsSave_Pressed(IEvtWidget sender)
  {
    SaveSettings();
    ApplySettings();
    musicVolume = Sound.MusicVolume;
    Sound.MusicVolume *= MusicVolumeFactor;
    UpdateGraphicsAndScreenText();
  }

  /// <summary>
  /// Refreshes both result labels at once; the slider handlers below refresh only the one that
  /// changed.
  /// </summary>
  private void UpdateGraphicsAndScreenText()
  {
    Resolution resolution = resolutions[settingsScreenSlider.value];
    // Shows the chosen resolution, for example 1920x1080 @ 60Hz.
    settingsScreenResult.content.text = resolution.width + "x" + resolution.height + " @ " + resolution.refreshRate + "Hz";
    // The graphics slider value is cast straight to a QualityLevel, so slider positions follow the
    // enum's integer order.
    QualityLevel qualityLevel = (QualityLevel) settingsGraphicsSlider.value;
    settingsGraphicsResult.content.text = settingsScreen.GetQualityName(qualityLevel);
  }

  /// <summary>
  /// Pushes the current widget values to the engine: quality level, resolution with the fullscreen
  /// flag and refresh rate, then both volumes.
  /// </summary>
  private void ApplySettings()
  {
    QualitySettings.currentLevel = (QualityLevel) settingsGraphicsSlider.value;
    Resolution resolution = resolutions[settingsScreenSlider.value];
    Screen.SetResolution(resolution.width, resolution.height, settingsFullscreenCheckbox.toggleValue, resolution.refreshRate);
    Sound.SoundVolume = settingsSoundSlider.value;
    Sound.MusicVolume = settingsMusicSlider.value;
  }

  /// <summary>
  /// Reads the PlayerPrefs keys written by SaveSettings and sets the widgets only; nothing is
  /// applied to the engine here.
  /// </summary>
  private void LoadSettings()
  {
    // Missing int keys read as 0, so with no saved resolution no entry matches and the index stays
    // 0.
    Resolution resolution = default(Resolution);
    resolution.width = PlayerPrefs.GetInt("ScreenWidth");
    resolution.height = PlayerPrefs.GetInt("ScreenHeight");
    resolution.refreshRate = PlayerPrefs.GetInt("Refresh");
    int resolutionIndex = 0;
    // Remembers the last entry with matching width and height, but stops at the first one whose
    // refresh rate matches too. With 800x600@60, 1024x768@60 and 1024x768@75, a saved 1024x768@60
    // gives index 1, while a saved 1024x768@85 gives index 2.
    for (int i = 0; i < resolutions.Length; i++)
    {
      if (resolutions[i].width == resolution.width && resolutions[i].height == resolution.height)
      {
        resolutionIndex = i;
        if (resolutions[i].refreshRate == resolution.refreshRate)
        {
          break;
        }
      }
    }
    settingsScreenSlider.value = resolutionIndex;
    settingsSoundSlider.value = PlayerPrefs.GetFloat("SoundLevel");
    settingsMusicSlider.value = PlayerPrefs.GetFloat("MusicLevel");
    // Fullscreen is stored as an int: any nonzero value reads as true.
    settingsFullscreenCheckbox.toggleValue = PlayerPrefs.GetInt("Fullscreen") != 0;
    // Quality is saved by enum name in SaveSettings and parsed back here into the slider's integer
    // value.
    settingsGraphicsSlider.value = (int) Enum.Parse(typeof (QualityLevel), PlayerPrefs.GetString("Quality"));
    UpdateGraphicsAndScreenText();
  }

  /// <summary>
  /// Writes the widget values under the keys LoadSettings reads; the resolution is stored as
  /// separate width, height and refresh rate so LoadSettings can match it against the current
  /// resolution list.
  /// </summary>
  private void SaveSettings()
  {
    Resolution resolution = resolutions[settingsScreenSlider.value];
    QualityLevel qualityLevel = (QualityLevel) settingsGraphicsSlider.value;
    PlayerPrefs.SetInt("ScreenWidth", resolution.width);
    PlayerPrefs.SetInt("ScreenHeight", resolution.height);
    PlayerPrefs.SetInt("Refresh", resolution.refreshRate);
    PlayerPrefs.SetString("Quality", qualityLevel.ToString());
    PlayerPrefs.SetInt("Fullscreen", (!settingsFullscreenCheckbox.toggleValue) ? 0 : 1);
    PlayerPrefs.SetFloat("SoundLevel", settingsSoundSlider.value);
    PlayerPrefs.SetFloat("MusicLevel", settingsMusicSlider.value);
  }

  /// <summary>
  /// Restores the unscaled music volume, reloads the saved values into the widgets so unsaved edits
  /// are discarded, then reapplies the menu scaling because the game is still paused.
  /// </summary>
  private void On_SettingsCancel_Pressed(IEvtWidget sender)
  {
    Sound.MusicVolume = musicVolume;
    LoadSettings();
    Sound.MusicVolume *= MusicVolumeFactor;
    ShowSettings(false);
    ShowGUI();
  }

  private void On_SettingsProfile_Pressed(IEvtWidget sender)
  {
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

  private void On_SettingsScreenSlider_ValueChanged(IEvtWidget sender, int property)
  {
    UpdateScreenResult();
  }

  private void On_SettingsGraphicsSlider_ValueChanged(IEvtWidget sender, int property)
  {
    UpdateGraphicsResult();
  }

  /// <summary>
  /// Same text as in UpdateGraphicsAndScreenText; called as the screen slider moves.
  /// </summary>
  private void UpdateScreenResult()
  {
    Resolution resolution = resolutions[settingsScreenSlider.value];
    settingsScreenResult.content.text = resolution.width + "x" + resolution.height + " @ " + resolution.refreshRate + "Hz";
  }

  /// <summary>
  /// Uses the settings layout to turn the slider's QualityLevel into display text.
  /// </summary>
  private void UpdateGraphicsResult()
  {
    QualityLevel qualityLevel = (QualityLevel) settingsGraphicsSlider.value;
    settingsGraphicsResult.content.text = settingsScreen.GetQualityName(qualityLevel);
  }

  /// <summary>
  /// The back button and window register with the global widget manager; all other settings widgets
  /// are children of the window, so showing or hiding the window covers them.
  /// </summary>
  private void AddWidgets()
  {
    EvtWidgetManager.AddWidget(settingsBack);
    EvtWidgetManager.AddWidget(settingsWindow);
    settingsWindow.AddWidget(settingsBackground);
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
  }

  /// <summary>
  /// Builds the dimmer, the pause menu, the confirm dialog and the settings screen; the two menus
  /// go into guiSkin, which is registered last.
  /// </summary>
  private void CreateGUI()
  {
    guiSkin = new EvtSkin();
    guiFullscreenDimmer = new EvtLabel();
    guiFullscreenDimmer.style = Skin.GetStyle("Dim");
    guiFullscreenDimmer.content = new GUIContent();
    // Starts 10 units above and left of the origin with 10 added to each size, so the right and
    // bottom edges land on the manager's full width and height.
    guiFullscreenDimmer.position = new Rect(-10f, -10f, EvtWidgetManager.Width + 10f, EvtWidgetManager.Height + 10f);
    guiFullscreenDimmer.enabled = false;
    EvtWidgetManager.AddWidget(guiFullscreenDimmer);
    CreatePauseMenuGUI();
    CreateConfirmMenuGUI();
    CreateSettingsGUI();
    EvtWidgetManager.AddWidget(guiSkin);
  }

  /// <summary>
  /// Runs every frame from Update, recomputing rects from the current aspect ratio and manager size
  /// so the layout follows screen changes.
  /// </summary>
  private void RepositionGUI()
  {
    settingsBack.position = Position(settingsScreen.BackButton.Position);
    settingsWindow.position = Position(settingsScreen.Window.Position);
    settingsBackground.position = Position(settingsScreen.Background.Position);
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
    guiFullscreenDimmer.position = new Rect(-10f, -10f, EvtWidgetManager.Width + 10f, EvtWidgetManager.Height + 10f);
    guiConfirmAlign.position = new Rect(0f, 0f, EvtWidgetManager.Width, EvtWidgetManager.Height);
    // Only the restart layout also refreshes the dialog's text and style here; the other two
    // branches update positions only.
    if (confirmDialogType == ConfirmDialogType.Restart)
    {
      guiConfirmFrame.position = Position(pauseConfirmRestart.Frame.Position);
      guiConfirmOk.position = Position(pauseConfirmRestart.OkButton.Position);
      guiConfirmCancel.position = Position(pauseConfirmRestart.CancelButton.Position);
      guiConfirmInformationText.position = Position(pauseConfirmRestart.InformationTextSetup.Position);
      guiConfirmInformationText.content.text = pauseConfirmRestart.InformationText;
      guiConfirmInformationText.style = pauseConfirmRestart.InformationTextSetup.Style;
    }
    else if (confirmDialogType == ConfirmDialogType.MainMenu)
    {
      guiConfirmFrame.position = Position(pauseConfirmMainMenu.Frame.Position);
      guiConfirmOk.position = Position(pauseConfirmMainMenu.OkButton.Position);
      guiConfirmCancel.position = Position(pauseConfirmMainMenu.CancelButton.Position);
    }
    else if (confirmDialogType == ConfirmDialogType.Quit)
    {
      guiConfirmFrame.position = Position(pauseConfirmQuitGame.Frame.Position);
      guiConfirmOk.position = Position(pauseConfirmQuitGame.OkButton.Position);
      guiConfirmCancel.position = Position(pauseConfirmQuitGame.CancelButton.Position);
    }
    // Same centring as in CreatePauseMenuGUI: the column is as wide as the widest of four button
    // textures, and each button is centred on its midpoint.
    float widestQuitOrMainMenu = Mathf.Max(Skin.GetStyle("ButtonQuit").normal.background.width, Skin.GetStyle("ButtonMainMenu").normal.background.width);
    float widestRestartOrResume = Mathf.Max(Skin.GetStyle("ButtonRestart").normal.background.width, Skin.GetStyle("ButtonResume").normal.background.width);
    float widestButton = Mathf.Max(widestQuitOrMainMenu, widestRestartOrResume);
    float centerX = widestButton / 2f;
    guiFrame.position = new Rect(0f, 0f, guiFrame.style.normal.background.width, guiFrame.style.normal.background.height);
    guiResume.position = new Rect(centerX - guiResume.enabledStyle.normal.background.width / 2, 150f, guiResume.enabledStyle.normal.background.width, guiResume.enabledStyle.normal.background.height);
    guiRestart.position = new Rect(centerX - guiRestart.enabledStyle.normal.background.width / 2, 220f, guiRestart.enabledStyle.normal.background.width, guiRestart.enabledStyle.normal.background.height);
    guiSettings.position = new Rect(centerX - guiSettings.enabledStyle.normal.background.width / 2, 290f, guiSettings.enabledStyle.normal.background.width, guiSettings.enabledStyle.normal.background.height);
    guiMainMenu.position = new Rect(centerX - guiMainMenu.enabledStyle.normal.background.width / 2, 360f, guiMainMenu.enabledStyle.normal.background.width, guiMainMenu.enabledStyle.normal.background.height);
    guiQuit.position = new Rect(centerX - guiQuit.enabledStyle.normal.background.width / 2, 430f, guiQuit.enabledStyle.normal.background.width, guiQuit.enabledStyle.normal.background.height);
    guiAlign.position = new Rect(0f, 0f, EvtWidgetManager.Width, EvtWidgetManager.Height);
  }

  /// <summary>
  /// The builders below copy a setup object into a fresh widget, passing content through Content
  /// and positions through Position.
  /// </summary>
  private EvtDiscreteSlider DiscreteSlider(GUIDiscreteSliderSetup setup)
  {
    return new EvtDiscreteSlider
    {
      thumb = setup.ThumbStyle,
      slider = setup.SliderStyle,
      size = setup.Size,
      start = setup.Start,
      end = setup.End,
      value = setup.Value,
      id = setup.Id,
      isHorizontal = setup.Horizontal,
      position = Position(setup.Position)
    };
  }

  private EvtWindow Window(GUIWindowSetup setup)
  {
    return new EvtWindow
    {
      position = Position(setup.Position),
      WindowStyle = setup.Style,
      TitleContent = Content(setup.Content),
      Movable = setup.Movable
    };
  }

  private EvtToggle Toggle(GUIBaseSetup setup)
  {
    return new EvtToggle
    {
      style = setup.Style,
      content = Content(setup.Content),
      position = Position(setup.Position)
    };
  }

  private EvtSlider Slider(GUISliderSetup setup)
  {
    return new EvtSlider
    {
      thumb = setup.ThumbStyle,
      slider = setup.SliderStyle,
      size = setup.Size,
      start = setup.Start,
      end = setup.End,
      value = setup.Value,
      id = setup.Id,
      isHorizontal = setup.Horizontal,
      position = Position(setup.Position)
    };
  }

  private EvtLabel Label(GUIBaseSetup setup)
  {
    return new EvtLabel()
    {
      content = Content(setup.Content),
      position = Position(setup.Position),
      style = setup.Style
    };
  }

  /// <summary>
  /// Returns a copy so the source setup is never changed, and prefixes the tooltip with
  /// TimedTooltip.TooltipPrefix unless it already starts with it, so repeated calls do not stack
  /// prefixes. Empty or null tooltips are left as they are.
  /// </summary>
  private GUIContent Content(GUIContent src)
  {
    GUIContent guiContent = new GUIContent(src);
    if (!string.IsNullOrEmpty(guiContent.tooltip) && guiContent.tooltip[0] != TimedTooltip.TooltipPrefix)
    {
      guiContent.tooltip = TimedTooltip.TooltipPrefix + guiContent.tooltip;
    }
    return guiContent;
  }

  /// <summary>
  /// Resolves a layout position against the manager's current aspect ratio.
  /// </summary>
  private static Rect Position(AspectRatioPosition pos)
  {
    return pos.GetPosition(EvtWidgetManager.AspectRatio);
  }

  private EvtButton Button(GUIBaseSetup setup)
  {
    return new EvtButton
    {
      content = Content(setup.Content),
      position = Position(setup.Position),
      enabledStyle = setup.Style
    };
  }

  /// <summary>
  /// Each widget comes from its matching layout entry; the screen slider goes through
  /// ResolutionSlider so its range follows the machine's resolution list.
  /// </summary>
  private void CreateSettingsGUI()
  {
    settingsBack = Button(settingsScreen.BackButton);
    settingsWindow = Window(settingsScreen.Window);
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
    // The fullscreen checkbox plays the select sound when checked and the back sound when cleared.
    settingsFullscreenCheckbox.CheckSound = SelectSound;
    settingsFullscreenCheckbox.UnCheckSound = BackSound;
    settingsWindowLabel = Label(settingsScreen.SettingsLabel);
    settingsBackground = Label(settingsScreen.Background);
  }

  /// <summary>
  /// Overrides the layout's range and step with values from resolutions: start 0, end
  /// resolutions.Length, step 1, starting at the index of the current resolution.
  /// </summary>
  private EvtDiscreteSlider ResolutionSlider(GUIDiscreteSliderSetup setup)
  {
    setup.Start = 0;
    setup.End = resolutions.Length;
    setup.Size = 1;
    setup.Value = GetResolutionId();
    return DiscreteSlider(setup);
  }

  /// <summary>
  /// Returns the first index equal to Screen.currentResolution, or 0 when none matches.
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
  /// One dialog is shared by restart, main menu and quit; it is first built from the restart
  /// layout, and ShowConfirm overwrites its content and positions for whichever action opens it.
  /// </summary>
  private void CreateConfirmMenuGUI()
  {
    guiConfirmFrame = new EvtBox();
    guiConfirmFrame.style = new GUIStyle();
    guiConfirmOk = Button(pauseConfirmRestart.OkButton);
    guiConfirmCancel = Button(pauseConfirmRestart.CancelButton);
    guiConfirmInformationText = Label(pauseConfirmRestart.InformationTextSetup);
    guiConfirmAlign = new EvtCenterWidgets();
    guiConfirmAlign.position = new Rect(0f, 0f, EvtWidgetManager.Width, EvtWidgetManager.Height);
    guiConfirmAlign.AddWidget(guiConfirmFrame);
    guiConfirmAlign.AddWidget(guiConfirmOk);
    guiConfirmAlign.AddWidget(guiConfirmCancel);
    guiConfirmAlign.AddWidget(guiConfirmInformationText);
    guiConfirmOk.Pressed += OnOK;
    guiConfirmCancel.Pressed += OnCancel;
    guiSkin.AddWidget(guiConfirmAlign);
  }

  /// <summary>
  /// Buttons are centred on a common column at fixed heights 150, 220, 290, 360 and 430. For
  /// example, if the widest texture is 300 wide, centerX is 150 and a 200-wide button starts at x
  /// 50.
  /// </summary>
  private void CreatePauseMenuGUI()
  {
    float widestQuitOrMainMenu = Mathf.Max(Skin.GetStyle("ButtonQuit").normal.background.width, Skin.GetStyle("ButtonMainMenu").normal.background.width);
    float widestRestartOrResume = Mathf.Max(Skin.GetStyle("ButtonRestart").normal.background.width, Skin.GetStyle("ButtonResume").normal.background.width);
    float widestButton = Mathf.Max(widestQuitOrMainMenu, widestRestartOrResume);
    float centerX = widestButton / 2f;
    float y = 0f;
    guiFrame = new EvtBox();
    guiFrame.content = new GUIContent();
    guiFrame.style = Skin.GetStyle("PauseTitle");
    guiFrame.position = new Rect(0f, y, guiFrame.style.normal.background.width, guiFrame.style.normal.background.height);
    y += guiFrame.style.normal.background.height + 20f;
    guiResume = new EvtButton();
    guiResume.enabledStyle = Skin.GetStyle("ButtonResume");
    guiResume.content = new GUIContent();
    guiResume.position = new Rect(centerX - guiResume.enabledStyle.normal.background.width / 2, 150f, guiResume.enabledStyle.normal.background.width, guiResume.enabledStyle.normal.background.height);
    guiResume.Pressed += OnResumeGame;
    y += guiResume.enabledStyle.normal.background.height + 10f;
    guiRestart = new EvtButton();
    guiRestart.enabledStyle = Skin.GetStyle("ButtonRestart");
    guiRestart.content = new GUIContent();
    guiRestart.position = new Rect(centerX - guiRestart.enabledStyle.normal.background.width / 2, 220f, guiRestart.enabledStyle.normal.background.width, guiRestart.enabledStyle.normal.background.height);
    guiRestart.Pressed += OnRestartLevel;
    y += guiRestart.enabledStyle.normal.background.height + 10f;
    guiSettings = new EvtButton();
    guiSettings.enabledStyle = Skin.GetStyle("ButtonSettings");
    guiSettings.content = new GUIContent();
    guiSettings.position = new Rect(centerX - guiSettings.enabledStyle.normal.background.width / 2, 290f, guiSettings.enabledStyle.normal.background.width, guiSettings.enabledStyle.normal.background.height);
    guiSettings.Pressed += OnSettings;
    guiSettings.Pressed += PlayAcceptSound;
    y += guiSettings.enabledStyle.normal.background.height + 10f;
    guiMainMenu = new EvtButton();
    guiMainMenu.enabledStyle = Skin.GetStyle("ButtonMainMenu");
    guiMainMenu.content = new GUIContent();
    guiMainMenu.position = new Rect(centerX - guiMainMenu.enabledStyle.normal.background.width / 2, 360f, guiMainMenu.enabledStyle.normal.background.width, guiMainMenu.enabledStyle.normal.background.height);
    guiMainMenu.Pressed += OnMainMenu;
    y += guiMainMenu.enabledStyle.normal.background.height + 10f;
    guiQuit = new EvtButton();
    guiQuit.enabledStyle = Skin.GetStyle("ButtonQuit");
    guiQuit.content = new GUIContent();
    guiQuit.position = new Rect(centerX - guiQuit.enabledStyle.normal.background.width / 2, 430f, guiQuit.enabledStyle.normal.background.width, guiQuit.enabledStyle.normal.background.height);
    guiQuit.Pressed += OnQuit;
    guiAlign = new EvtCenterWidgets();
    guiAlign.position = new Rect(0f, 0f, EvtWidgetManager.Width, EvtWidgetManager.Height);
    guiAlign.AddWidget(guiFrame);
    guiAlign.AddWidget(guiResume);
    guiAlign.AddWidget(guiSettings);
    guiAlign.AddWidget(guiRestart);
    guiAlign.AddWidget(guiMainMenu);
    guiAlign.AddWidget(guiQuit);
    // The centring container fills the manager area, and hiding it through guiAlign.enabled hides
    // every pause button together.
    guiSkin.AddWidget(guiAlign);
  }

  /// <summary>
  /// Hides the dialog first, then runs whichever action the opening handler stored.
  /// </summary>
  private void OnOK(IEvtWidget sender)
  {
    HideConfirm();
    OK();
  }

  /// <summary>
  /// HideConfirm hides the cursor after ShowGUI showed it, so the Cancel action (DefaultCancel) has
  /// to make it visible again.
  /// </summary>
  private void OnCancel(IEvtWidget sender)
  {
    ShowGUI();
    HideConfirm();
    Cancel();
  }

  private void HideConfirm()
  {
    guiConfirmAlign.enabled = false;
    Cursor.Visible = false;
  }

  /// <summary>
  /// Loads the chosen layout's content, style and positions into the shared widgets, then shows the
  /// dialog with the cursor.
  /// </summary>
  private void ShowConfirm(GUISPauseConfirm pauseConfirm)
  {
    guiConfirmFrame.content = Content(pauseConfirm.Frame.Content);
    guiConfirmFrame.style = pauseConfirm.Frame.Style;
    guiConfirmFrame.position = Position(pauseConfirm.Frame.Position);
    guiConfirmOk.content = Content(pauseConfirm.OkButton.Content);
    guiConfirmOk.position = Position(pauseConfirm.OkButton.Position);
    guiConfirmCancel.content = Content(pauseConfirm.CancelButton.Content);
    guiConfirmCancel.position = Position(pauseConfirm.CancelButton.Position);
    guiConfirmInformationText.content.text = pauseConfirm.InformationText;
    guiConfirmInformationText.position = Position(pauseConfirm.InformationTextSetup.Position);
    guiConfirmAlign.enabled = true;
    Cursor.Visible = true;
  }

  /// <summary>
  /// Unlike the Pause key path, which destroys the blur in PauseToGame, this button path has to
  /// remove the blur and dimmer itself.
  /// </summary>
  private void OnResumeGame(IEvtWidget sender)
  {
    HideGUI();
    ResumeGame();
    if (effect != null)
    {
      UnityEngine.Object.Destroy(effect);
    }
    guiFullscreenDimmer.enabled = false;
  }

  /// <summary>
  /// Stores the restart layout type so RepositionGUI keeps laying the dialog out from the same data
  /// on later frames.
  /// </summary>
  private void OnRestartLevel(IEvtWidget sender)
  {
    HideGUI();
    ShowConfirm(pauseConfirmRestart);
    confirmDialogType = ConfirmDialogType.Restart;
    OK = RestartOK;
    Cancel = DefaultCancel;
    ClickSound.Play();
  }

  private void OnSettings(IEvtWidget sender)
  {
    HideGUI();
    ShowSettings(true);
    Cursor.Visible = true;
  }

  private void DefaultCancel()
  {
    Cursor.Visible = true;
    BackSound.Play();
  }

  /// <summary>
  /// ResumeGame restores the time scale and clears paused, which is then set back to true while the
  /// current level reloads by index.
  /// </summary>
  private void RestartOK()
  {
    ResumeGame();
    paused = true;
    RepairPod.ShipInRange = false;
    Application.LoadLevel(Application.loadedLevel);
  }

  private void OnMainMenu(IEvtWidget sender)
  {
    HideGUI();
    ShowConfirm(pauseConfirmMainMenu);
    OK = MainMenuOK;
    Cancel = DefaultCancel;
    ClickSound.Play();
    confirmDialogType = ConfirmDialogType.MainMenu;
  }

  /// <summary>
  /// When mission data is present, the main menu is told to open straight at its VR screen; the
  /// menu loader scene is loaded after the time scale is restored.
  /// </summary>
  private void MainMenuOK()
  {
    ResumeGame();
    guiFullscreenDimmer.enabled = false;
    if (LevelMetaData.CurrentMissionData != null)
    {
      NewMainMenu.JumpToVRScreen = true;
    }
    Application.LoadLevel("MenuLoader");
  }

  private void OnQuit(IEvtWidget sender)
  {
    HideGUI();
    ShowConfirm(pauseConfirmQuitGame);
    OK = QuitOK;
    Cancel = DefaultCancel;
    ClickSound.Play();
    confirmDialogType = ConfirmDialogType.Quit;
  }

  /// <summary>
  /// The time scale and music are restored before the application is asked to quit.
  /// </summary>
  private void QuitOK()
  {
    ResumeGame();
    Application.Quit();
  }

  /// <summary>
  /// Because GameToPause sets paused, the else-if keeps the same key press from also resuming in
  /// that frame.
  /// </summary>
  private void Update()
  {
    if (GameToPause())
    {
      PauseGame();
      ShowGUI();
      guiFullscreenDimmer.enabled = true;
    }
    else if (PauseToGame())
    {
      ShowSettings(false);
      ResumeGame();
      HideGUI();
      HideConfirm();
      guiFullscreenDimmer.enabled = false;
    }
    // This button restarts at once while paused, skipping the confirm dialog.
    if (Input.GetButtonDown("PauseMenuRestart") && paused)
    {
      RestartOK();
    }
    RepositionGUI();
  }

  /// <summary>
  /// Pauses only when the Pause button went down this frame, the game is not already paused,
  /// AllowPause is set and RepairPod has not consumed the input. Sets the flag and adds the blur as
  /// side effects.
  /// </summary>
  private bool GameToPause()
  {
    bool pause = Input.GetButtonDown("Pause") && !paused && AllowPause && !RepairPod.ConsumedInput;
    if (pause)
    {
      paused = true;
      effect = FindCamera().gameObject.AddComponent("BlurEffect") as BlurEffect;
    }
    return pause;
  }

  /// <summary>
  /// Prefers the main camera, then the current fixed-camera trigger's ghost camera; otherwise logs
  /// an error and returns null.
  /// </summary>
  private Camera FindCamera()
  {
    Camera result = null;
    if (Camera.mainCamera != null)
    {
      result = Camera.mainCamera;
    }
    else if (FixedCameraTrigger.Current != null)
    {
      result = FixedCameraTrigger.Current.ghostCamera;
    }
    else
    {
      Debug.LogError("Found no suitable camera", this);
    }
    return result;
  }

  /// <summary>
  /// Resumes on the same Pause button whenever paused, clearing the flag and destroying the blur if
  /// present.
  /// </summary>
  private bool PauseToGame() 
  {
    bool resume = Input.GetButtonDown("Pause") && paused == true;
    if (resume)
    {
      paused = false;
      if (effect != null)
      {
        UnityEngine.Object.Destroy(effect);
      }
    }
    return resume;
  }

  /// <summary>
  /// Saves music volume and time scale before scaling or zeroing them, so ResumeGame can restore
  /// both exactly.
  /// </summary>
  private void PauseGame()
  {
    musicVolume = Sound.MusicVolume;
    Sound.MusicVolume *= MusicVolumeFactor;
    timeScaleState = Time.timeScale;
    Time.timeScale = 0f;
    GameTimer.Pause();
    PauseSound.Play();
  }

  /// <summary>
  /// Also clears paused, so every path that calls it, including the confirm actions, leaves the
  /// static flag false.
  /// </summary>
  private void ResumeGame()
  {
    Sound.MusicVolume = musicVolume;
    Time.timeScale = timeScaleState;
    paused = false;
    GameTimer.Resume();
    UnPauseSound.Play();
  }

  /// <summary>
  /// Hides only the main pause column and the cursor; the dimmer, dialog and settings are switched
  /// separately.
  /// </summary>
  private void HideGUI()
  {
    guiAlign.enabled = false;
    Cursor.Visible = false;
  }

  private void ShowGUI()
  {
    guiAlign.enabled = true;
    Cursor.Visible = true;
  }
}

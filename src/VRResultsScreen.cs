/*
 * Results screen shown after a VR mission or a campaign level. A caller uses ShowResultsVR or
 * ShowResultsCampaign to store the results in static fields and load the "ResultsScreen" scene,
 * and this component in that scene reads them in Start. Start turns the level index into a table
 * index, builds the widgets, works out medal icons and stats text, and shows the window. Each
 * frame, Update reapplies layout and medal state, then handles input. Replay, next level and menu
 * actions go through the ship selection screen or load other scenes.
 */
using UnityEngine;
using System;

public class VRResultsScreen : MonoBehaviour
{
	public GUISVRResults_LanguageSwitcher settingsLS;
	private GUISVRResults settings;
	
	private string silverMedalAwardedAt;
	private string goldMedalAwardedAt;
	
	public ShipSelectionScreen shipSelectionScreen;
	public Camera mainCamera;
	public Sound acceptSound;
	public Sound backSound;
	public Sound selectSound;
	
	/// <summary>
	/// Static so the values outlive the scene load. ShowResultsVR sets none of the campaign-only
	/// fields, so they keep whatever an earlier campaign call stored.
	/// </summary>
	private static int completedLevelIndex;
	private static int nextLevelIndex;
	private static int pickupsFound;
	private static int maxPickups;
	private static TimeSpan completionTime;
	private static bool completedForFirstTime;
	private static bool vrMode;
	
	/// <summary>
	/// In demo builds this is completedLevelIndex mapped through Demo.ConvertToLevelID. Medal time
	/// tables are read at this value minus 2.
	/// </summary>
	private int demoSafeLevelIndex;
	private int chapterNumber;
	/// <summary>
	/// Makes DoInput ignore the first frame after Start, and the first frame after the ship
	/// selection screen stops being in use.
	/// </summary>
	private bool skipInputOneFrame;
	
	private EvtWindow guiWindow;
	private EvtLabel guiWindowTitle;
	private EvtLabel guiStatsBackground;
	private EvtLabel guiStatsTitle;
	private EvtLabel guiStatsText;
	private EvtLabel guiStatsData;
	private EvtLabel guiCurrentTimeMedal;
	private EvtLabel guiBestTimeMedal;
	private EvtToggle guiSilverMedal;
	private EvtLabel guiSilverMedalTime;
	private EvtToggle guiGoldMedal;
	private EvtLabel guiGoldMedalTime;
	private EvtButton guiReplayButton;
	private EvtButton guiPlayNextButton;
	private EvtButton guiMenuButton;
	private EvtToggle guiUseTimer;
	
	/// <summary>
	/// Computed in SetupText and copied into the medal toggles on every frame by UpdateGUIData.
	/// </summary>
	private bool silverMedalAwarded;
	private bool goldMedalAwarded;
	
	public static void ShowResultsVR(ShipBlueprint currentShip, TimeSpan completionTime, bool completedForFirstTime)
	{
		// Only the VR entry point rejects a null ship. The campaign one stores whatever it gets.
		if(currentShip == null)
		{
			throw new ArgumentNullException("currentShip", "currentShip is null.");
		}
		ShipBlueprint.CurrentVRShip = currentShip;
		VRResultsScreen.completionTime = completionTime;
		VRResultsScreen.completedForFirstTime = completedForFirstTime;
		vrMode = true;
		Application.LoadLevel("ResultsScreen");
	}
	
	public static void ShowResultsCampaign(ShipBlueprint currentShip, int completedLevelIndex, int nextLevelIndex, int pickupsFound, int maxPickups, TimeSpan completionTime, bool completedForFirstTime)
	{
		ShipBlueprint.CurrentCampainShip = currentShip;
		VRResultsScreen.completedLevelIndex = completedLevelIndex;
		VRResultsScreen.nextLevelIndex = nextLevelIndex;
		VRResultsScreen.pickupsFound = pickupsFound;
		VRResultsScreen.maxPickups = maxPickups;
		VRResultsScreen.completionTime = completionTime;
		VRResultsScreen.completedForFirstTime = completedForFirstTime;
		vrMode = false;
		Application.LoadLevel("ResultsScreen");
	}
	
	void Start()
	{
		Utility.EnsureOneInstance<VRResultsScreen>();
		settings = settingsLS;
		
		if (Demo.IsDemo)
		{
			// Example outside demo mode: completedLevelIndex 5 gives chapterNumber 4, and the time
			// tables are read at entry 3.
			demoSafeLevelIndex = Demo.ConvertToLevelID(completedLevelIndex);
			chapterNumber = demoSafeLevelIndex - 1;
		}
		else
		{
			chapterNumber = completedLevelIndex - 1;
			demoSafeLevelIndex = completedLevelIndex;
		}
		
		skipInputOneFrame = true;
		silverMedalAwarded = false;
		goldMedalAwarded = false;
		
		// SetupGUI ends in SetupText, which sets the medal flags that UpdateGUIData then pushes
		// into the toggles.
		SetupGUI();
		UpdateGUIData();
		
		MusicHandler.StartMusic();
		Show();
	}
	
	
	void SetupGUI()
	{
		guiWindow = NewMainMenu.Window(settings.Window);
		guiWindowTitle = NewMainMenu.Label(settings.WindowTitle);
		guiStatsBackground = NewMainMenu.Label(settings.StatsBackground);
		guiStatsTitle = NewMainMenu.Label(settings.StatsTitle);
		guiStatsText = NewMainMenu.Label(settings.StatsText);
		guiStatsData = NewMainMenu.Label(settings.StatsData);
		
		if (vrMode)
		{
			guiCurrentTimeMedal = NewMainMenu.Label(settings.CurrentTimeMedalVR);
			guiBestTimeMedal = NewMainMenu.Label(settings.BestTimeMedalVR);
		}
		else
		{
			guiCurrentTimeMedal = NewMainMenu.Label(settings.CurrentTimeMedalCampaign);
			guiBestTimeMedal = NewMainMenu.Label(settings.BestTimeMedalCampaign);
		}
		guiSilverMedal = NewMainMenu.Toggle(settings.SilverMedal);
		guiSilverMedalTime = NewMainMenu.Label(settings.SilverMedalTime);
		guiGoldMedal = NewMainMenu.Toggle(settings.GoldMedal);
		guiGoldMedalTime = NewMainMenu.Label(settings.GoldMedalTime);
		
		// Both medal labels share this one GUIStyle object, so a change to one affects the other.
		guiCurrentTimeMedal.style = new GUIStyle();
		guiCurrentTimeMedal.style.stretchWidth = false;
		guiCurrentTimeMedal.style.stretchHeight = false;
		guiBestTimeMedal.style = guiCurrentTimeMedal.style;
		
		if (vrMode)
		{
			guiReplayButton = NewMainMenu.Button(settings.ReplayButtonVR);
		}
		else
		{
			guiReplayButton = NewMainMenu.Button(settings.ReplayButtonCampaign);
			// Exists only in campaign mode. In VR this field stays null, and UpdateGUIData touches
			// it only in the non-VR branch.
			guiPlayNextButton = NewMainMenu.Button(settings.PlayNextButton);
			guiPlayNextButton.Pressed += delegate { NextLevel(); };
			guiWindow.AddWidget(guiPlayNextButton);
		}
		
		
		guiMenuButton = NewMainMenu.Button(settings.MenuButton);
		guiUseTimer = NewMainMenu.Toggle(settings.UseTimer);
				
		guiReplayButton.Pressed += delegate { ReplayLevel(); };
		guiMenuButton.Pressed += delegate { JumpToMainMenu(); };
		
		guiUseTimer.ValueChanged += OnUseTimerValueChanged;
		
		guiWindow.AddWidget(guiWindowTitle);
		guiWindow.AddWidget(guiStatsBackground);
		guiWindow.AddWidget(guiStatsTitle);
		guiWindow.AddWidget(guiStatsText);
		guiWindow.AddWidget(guiStatsData);
		guiWindow.AddWidget(guiCurrentTimeMedal);
		guiWindow.AddWidget(guiBestTimeMedal);
		guiWindow.AddWidget(guiSilverMedal);
		guiWindow.AddWidget(guiSilverMedalTime);
		guiWindow.AddWidget(guiGoldMedal);
		guiWindow.AddWidget(guiGoldMedalTime);
		guiWindow.AddWidget(guiReplayButton);
		guiWindow.AddWidget(guiMenuButton);
		guiWindow.AddWidget(guiUseTimer);
		
		guiUseTimer.toggleValue = Profiles.UseTimer();
		guiUseTimer.CheckSound = selectSound;
		guiUseTimer.UnCheckSound = backSound;
		
		SetupText();
	}
	
	
	void SetupText()
	{
		TimeSpan silverTime = GetSilverTime();
		TimeSpan goldTime = GetGoldTime();
		
		silverMedalAwardedAt = settings.SmallSilverMedalTooltip;
		goldMedalAwardedAt = settings.SmallGoldMedalTooltip;
		
		// Thresholds are inclusive. For example, with gold 1:30 and silver 2:00, a run of 1:45
		// shows the silver icon. A run slower than silver leaves the label's content unchanged.
		// The current run sets medal flags only on a first completion, and later runs get them
		// from the best-time branch.
		if (completionTime <= goldTime)
		{
			guiCurrentTimeMedal.content = new GUIContent(settings.SmallGoldMedal, TimedTooltip.TooltipPrefix +
				goldMedalAwardedAt + Utility.FormatTime(goldTime));
			
			if (completedForFirstTime)
			{
				silverMedalAwarded = true;
				goldMedalAwarded = true;
			}
		}
		else if (completionTime <= silverTime)
		{
			guiCurrentTimeMedal.content = new GUIContent(settings.SmallSilverMedal, TimedTooltip.TooltipPrefix +
				silverMedalAwardedAt + Utility.FormatTime(silverTime));
			
			if (completedForFirstTime)
			{
				silverMedalAwarded = true;
			}
		}
		
		guiSilverMedalTime.content = new GUIContent(Utility.FormatTime(silverTime));
		guiGoldMedalTime.content = new GUIContent(Utility.FormatTime(goldTime));
		
		// Data lines are separated by newlines: "found/max" only in campaign levels with pickups
		// (e.g. "3/5"), then the completion time, then the best time when this is not a first
		// completion.
		guiStatsData.content = new GUIContent();
		
		if (vrMode)
		{
			guiStatsText.content = new GUIContent(settings.StatsTextBaseVR);
		}
		else if (maxPickups > 0)
		{
			guiStatsText.content = new GUIContent(settings.StatsTextBaseCampaign);
			guiStatsData.content.text = string.Format("{0}/{1}\n", pickupsFound, maxPickups);
		}
		else
		{
			guiStatsText.content = new GUIContent(settings.StatsTextBaseVR);
		}
		
		guiStatsData.content.text += Utility.FormatTime(completionTime) + "\n";
		
		if (!completedForFirstTime)
		{
			TimeSpan bestTime = GetBestTime();
			guiStatsData.content.text += Utility.FormatTime(bestTime) + "\n";
			// Adds the best-time caption, so the caption lines match the data lines.
			guiStatsText.content.text += settings.StatsTextBestTime;
			
			if (bestTime <= goldTime)
			{
				guiBestTimeMedal.content = new GUIContent(settings.SmallGoldMedal, TimedTooltip.TooltipPrefix + 
					goldMedalAwardedAt + Utility.FormatTime(goldTime));
				silverMedalAwarded = true;
				goldMedalAwarded = true;
			}
			else
			{
				if (bestTime <= silverTime)
				{
					guiBestTimeMedal.content = new GUIContent(settings.SmallSilverMedal, TimedTooltip.TooltipPrefix + 
						silverMedalAwardedAt + Utility.FormatTime(silverTime));
					silverMedalAwarded = true;
				}
				else
				{
					guiBestTimeMedal.content = GUIContent.none;
				}
			}
		}
		if (vrMode)
		{
			// The mission ID is shown plus one, so ID 0 is displayed as 1.
			guiWindowTitle.content.text = string.Format(settings.WindowTitleVR, LevelMetaData.CurrentMissionData.MissionID + 1);
			guiStatsTitle.content.text = settings.StatsTitleVR;
		}
		else
		{
			guiWindowTitle.content.text = string.Format(settings.WindowTitleCampaign, chapterNumber);
			guiStatsTitle.content.text = settings.StatsTitleCampaign;
		}
	}
	
	
	TimeSpan GetSilverTime()
	{
		if (vrMode)
		{
			LevelMetaData vrMissionData = LevelMetaData.CurrentMissionData;
			return vrMissionData.SilverTime;
		}
		// Level index 2 reads table entry 0.
		return SteamService.TimeTableCampaign.Silver[demoSafeLevelIndex - 2].ToTimeSpan();
	}
	
	
	TimeSpan GetGoldTime()
	{
		if (vrMode)
		{
			LevelMetaData vrMissionData = LevelMetaData.CurrentMissionData;
			return vrMissionData.GoldTime;
		}
		return SteamService.TimeTableCampaign.Gold[demoSafeLevelIndex - 2].ToTimeSpan();
	}
	
	
	TimeSpan GetBestTime()
	{
		if (vrMode)
		{
			LevelMetaData vrMissionData = LevelMetaData.CurrentMissionData;
			if (vrMissionData.IsCustomLevel)
			{
				// Custom VR levels keep best times by scene name, built-in ones by mission ID.
				return Profiles.GetBestTimeCustomVR(vrMissionData.SceneName);
			}
			return Profiles.GetBestTimeVR(vrMissionData.MissionID);
		}
		return Profiles.GetBestTimeCampain(completedLevelIndex);
	}
	
	
	/// <summary>
	/// Runs every frame. Because the medal toggles are overwritten from the flags here, any click
	/// on them is undone on the next frame. The campaign medal layout is used only when maxPickups
	/// &gt; 0, matching the stats text chosen in SetupText.
	/// </summary>
	void UpdateGUIData()
	{
		VRScreen.UpdateWindow(guiWindow, settings.Window);
		VRScreen.UpdateLabel(guiWindowTitle, settings.WindowTitle);
		VRScreen.UpdateLabel(guiStatsBackground, settings.StatsBackground);
		VRScreen.UpdateLabel(guiStatsTitle, settings.StatsTitle);
		VRScreen.UpdateLabel(guiStatsText, settings.StatsText);
		VRScreen.UpdateLabel(guiStatsData, settings.StatsData);
		
		if (vrMode)
		{
			VRScreen.UpdateLabel(guiCurrentTimeMedal, settings.CurrentTimeMedalVR);
			VRScreen.UpdateLabel(guiBestTimeMedal, settings.BestTimeMedalVR);
		}
		else if (maxPickups > 0)
		{
			VRScreen.UpdateLabel(guiCurrentTimeMedal, settings.CurrentTimeMedalCampaign);
			VRScreen.UpdateLabel(guiBestTimeMedal, settings.BestTimeMedalCampaign);
		}
		else
		{
			VRScreen.UpdateLabel(guiCurrentTimeMedal, settings.CurrentTimeMedalVR);
			VRScreen.UpdateLabel(guiBestTimeMedal, settings.BestTimeMedalVR);
		}
		
		VRScreen.UpdateToggle(guiSilverMedal, settings.SilverMedal);
		VRScreen.UpdateLabel(guiSilverMedalTime, settings.SilverMedalTime);
		VRScreen.UpdateToggle(guiGoldMedal, settings.GoldMedal);
		VRScreen.UpdateLabel(guiGoldMedalTime, settings.GoldMedalTime);
		
		if (vrMode)
		{
			VRScreen.UpdateButton(guiReplayButton, settings.ReplayButtonVR);
		}
		else
		{
			VRScreen.UpdateButton(guiReplayButton, settings.ReplayButtonCampaign);
			VRScreen.UpdateButton(guiPlayNextButton, settings.PlayNextButton);
		}
		
		VRScreen.UpdateButton(guiMenuButton, settings.MenuButton);
		VRScreen.UpdateToggle(guiUseTimer, settings.UseTimer);

		guiSilverMedal.toggleValue = silverMedalAwarded;
		guiGoldMedal.toggleValue = goldMedalAwarded;
	}
	
	
	void Update()
	{
		UpdateGUIData();
		DoInput();
	}
	
	
	void DoInput()
	{
		// While ship selection is open, all input is ignored, and the one-frame skip is re-armed
		// for when it closes.
		if (shipSelectionScreen.InUse)
		{
			skipInputOneFrame = true;
			return;
		}
		
		if (skipInputOneFrame)
		{
			skipInputOneFrame = false;
			return;
		}
		
		// Accept means replay in VR and next level in campaign.
		if (Input.GetButtonDown("MenuAccept"))
		{
			if (vrMode)
			{
				ReplayLevel();
			}
			else
			{
				NextLevel();
			}
		}
				
		if (Input.GetButtonDown("MenuCancel"))
		{
			JumpToMainMenu();
		}
	}
	
	
	void OnUseTimerValueChanged(IEvtWidget sender, bool value)
	{
		ChangeTimerToggleBox(value);
	}
	
	
	/// <summary>
	/// Saves the choice in the profile and applies it to GameTimer right away.
	/// </summary>
	static void ChangeTimerToggleBox(bool value)
	{
		Profiles.UseTimer(value);
		GameTimer.Visible = value;
	}
	
	
	void NextLevel()
	{
		if (NewMainMenu.ShouldEnableShipSelection(nextLevelIndex))
		{
			// The chosen blueprint is ignored, and the callback only continues to the next level.
			SelectShip(delegate(ShipBlueprint blueprint) { NextLevelConfirmed(); });
		}
		else
		{
			// Played here because this path skips SelectShip, which plays the same sound.
			acceptSound.Play();
			NextLevelConfirmed();
		}
	}
	
	
	void ReplayLevel()
	{
		// Replaying always goes through ship selection, in both modes.
		SelectShip(delegate(ShipBlueprint blueprint)
		{
			ReplayLevelConfirmed();
		});
	}
	
	
	void SelectShip(ShipLoaded loadedCallback)
	{
		acceptSound.Play();
		// The window is hidden while selection is open. A cancel brings it back through
		// OnShipSelectCancel.
		Hide();
		shipSelectionScreen.Show(loadedCallback, OnShipSelectCancel, true);
	}
	
	
	void OnShipSelectCancel()
	{
		Show();
	}
	
	
	void JumpToMainMenu()
	{
		backSound.Play();
		
		// Tells the main menu whether to open its VR screen after scene index 1 loads.
		NewMainMenu.JumpToVRScreen = vrMode;
		
		Application.LoadLevel(1);
	}
	
	
	void NextLevelConfirmed()
	{
		LevelIntroText.ShowIntro(nextLevelIndex);
		Hide();
	}
	
	
	void ReplayLevelConfirmed()
	{
		if (vrMode)
		{
			VRLoadingScreen.ShowIntro(LevelMetaData.CurrentMissionData);
		}
		else
		{
			LevelIntroText.ShowIntro(completedLevelIndex);
		}
		Hide();
	}
	
	
	void Hide()
	{
		// Removing the window from EvtWidgetManager is all that hides it. Show adds it back.
		EvtWidgetManager.RemoveWidget(guiWindow);
	}
	
	
	void Show()
	{
		Cursor.Visible = true;
		EvtWidgetManager.AddWidget(guiWindow);
	}
}

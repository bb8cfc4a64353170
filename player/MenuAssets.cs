/*
 * Builds the language-switcher data for the main menu screens and for a few screens used
 * elsewhere. Each asset comes from GuiData.Switcher with an english and a german variant. Texts
 * are set through Say, which gives the german variant the same text followed by " (de)". Places
 * are set through At, which writes one rectangle to all three aspect-ratio slots. Layout is done
 * in loops over both variants, so english and german always share positions. Fill assigns every
 * screen of a NewMainMenu, while ShipSelection, Missions and VRNotice return assets for other
 * callers.
 */
using System;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The data assets of the main menu's screens, english and german (GuiData fills them; the texts and
    /// values that matter are set here).
    /// </summary>
    public static class MenuAssets
    {
        /// <summary>Sets every screen's data of the menu.</summary>
        public static void Fill(NewMainMenu menu)
        {
            // These three switchers are used as GuiData.Switcher made them; no text or place is
            // changed here.
            menu.mainMenuSettingsLS = GuiData.Switcher<GUISMainMenu_LanguageSwitcher, GUISMainMenu>();
            menu.mainScreenLS = GuiData.Switcher<GUISScreen_LanguageSwitcher, GUISScreen>();
            menu.creditsScreenLS = GuiData.Switcher<GUISCredits_LanguageSwitcher, GUISCredits>();

            GUISWelcome_LanguageSwitcher welcome = GuiData.Switcher<GUISWelcome_LanguageSwitcher, GUISWelcome>();
            // The english logo reads "Bob Came in Pieces" and the german one "Bob Came in Pieces
            // (de)".
            Say(welcome.english, welcome.german, s => s.Logo.Content, "Bob Came in Pieces");
            Say(welcome.english, welcome.german, s => s.Button.Content, "Welcome");
            menu.welcomeScreenLS = welcome;

            menu.settingsScreenLS = GuiData.Switcher<GUISSettings_LanguageSwitcher, GUISSettings>();
            foreach (GUISSettings settings in new[] { menu.settingsScreenLS.english, menu.settingsScreenLS.german })
            {
                settings.SoundSlider.End = 1.0f;
                settings.MusicSlider.End = 1.0f;
                // The sound and music sliders end at 1.0, and the graphics slider ends at 6.
                settings.GraphicsSlider.End = 6;
                // The chained assignment blanks both the checkbox label and the background text.
                settings.FullscreenCheckbox.Content.text = settings.Background.Content.text = string.Empty;
                At(settings.FullscreenCheckbox.Position, 260, 550, 30, 30);
            }
            Say(menu.settingsScreenLS.english, menu.settingsScreenLS.german, s => s.Window.Content, "Settings");

            // One screen type serves two screens here; only the window title and the two button
            // labels differ.
            menu.shipOMaticScreenLS = ShipOMatic("Ship-O-Matic", "Build", "Browse");
            menu.leaderboardScreenLS = ShipOMatic("Leaderboards", "Show achievements", "Show leaderboards");
            // The quit helper also builds the buy screen, since both are just a window title and
            // one body text.
            menu.quitScreenLS = Quit("Quit", "Do you really want to quit?");
            menu.buyScreenLS = Quit("Buy the full game", "Get all 14 chapters and the VR missions in the full game.");
            menu.adventureScreenLS = Adventure();

            menu.vrScreenDataLS = GuiData.Switcher<GUISVR_LanguageSwitcher, GUISVR>();
            Say(menu.vrScreenDataLS.english, menu.vrScreenDataLS.german, s => s.Window.Content, "VR missions");
            Say(menu.vrScreenDataLS.english, menu.vrScreenDataLS.german, s => s.Title.Content, "Choose a mission");
            foreach (GUISVR vr in new[] { menu.vrScreenDataLS.english, menu.vrScreenDataLS.german })
            {
                // The play button starts out with the disabled look taken from the VR skin.
                vr.PlayButton.Style.Skin = GuiData.Skin("VRSkin", "ButtonPlayDisabled");
                vr.LevelListBackground.Content.text = vr.LevelInfoBackground.Content.text = string.Empty;
                vr.GoldMedal.Content.text = vr.SilverMedal.Content.text = vr.AwardedMedal.Content.text = string.Empty;
                // The mission list on the left, the chosen mission's panel (places inside it) on the right.
                At(vr.Title.Position, 20, 20, 760, 30);
                At(vr.LevelListBackground.Position, 20, 60, 300, 470);
                At(vr.LevelList.Position, 20, 60, 300, 470);
                // The list content is 280 by 330, inside a list area of 300 by 470.
                At(vr.LevelList.ContentPosition, 0, 0, 280, 330);
                vr.LevelListItemOffset = 3;
                At(vr.LevelInfoBackground.Position, 340, 60, 440, 470);
                At(vr.LevelInfoTitle.Position, 10, 10, 420, 30);
                At(vr.LevelInfoDescription.Position, 10, 44, 420, 60);
                At(vr.LevelInfoShipParts.Position, 10, 110, 200, 30);
                At(vr.LevelInfoShipPartsValue.Position, 220, 110, 200, 30);
                At(vr.LevelInfoBestTime.Position, 10, 144, 200, 30);
                At(vr.LevelInfoBestTimeValue.Position, 220, 144, 200, 30);
                At(vr.GoldMedal.Position, 350, 250, 24, 24);
                At(vr.GoldMedalTime.Position, 380, 250, 100, 24);
                At(vr.SilverMedal.Position, 350, 280, 24, 24);
                At(vr.SilverMedalTime.Position, 380, 280, 100, 24);
                At(vr.AwardedMedal.Position, 700, 250, 24, 24);
                At(vr.UseTimer.Position, 340, 545, 200, 30);
                At(vr.BackButton.Position, 20, 545, 200, 40);
                At(vr.EditorButton.Position, 230, 545, 100, 40);
                At(vr.PlayButton.Position, 580, 545, 200, 40);
            }
        }

        /// <summary>
        /// Sets the window label and the build and browse button texts for both languages, and
        /// blanks both backgrounds.
        /// </summary>
        static GUISShipOMatic_LanguageSwitcher ShipOMatic(string title, string build, string browse)
        {
            GUISShipOMatic_LanguageSwitcher data = GuiData.Switcher<GUISShipOMatic_LanguageSwitcher, GUISShipOMatic>();
            Say(data.english, data.german, s => s.WindowLabel.Content, title);
            Say(data.english, data.german, s => s.BuildButton.Content, build);
            Say(data.english, data.german, s => s.BrowseButton.Content, browse);
            data.english.Background.Content.text = data.german.Background.Content.text = string.Empty;
            return data;
        }

        static GUISQuit_LanguageSwitcher Quit(string title, string text)
        {
            GUISQuit_LanguageSwitcher data = GuiData.Switcher<GUISQuit_LanguageSwitcher, GUISQuit>();
            Say(data.english, data.german, s => s.Window.Content, title);
            Say(data.english, data.german, s => s.Text.Content, text);
            return data;
        }

        static GUISAdventure_LanguageSwitcher Adventure()
        {
            GUISAdventure_LanguageSwitcher data = GuiData.Switcher<GUISAdventure_LanguageSwitcher, GUISAdventure>();
            foreach (GUISAdventure adventure in new[] { data.english, data.german })
            {
                // German entries get the same " (de)" mark that Say adds, so chapter 1 reads
                // "Chapter 1 (de)" and "The story of chapter 1. (de)".
                string mark = adventure == data.german ? " (de)" : string.Empty;
                // Every slot of the LevelInfo array that GuiData sized is replaced with a new
                // entry. Chapter i+1 gets a 256 by 256 preview named "Chapter" plus its number.
                for (int i = 0; i < adventure.LevelInfo.Length; i++)
                {
                    adventure.LevelInfo[i] = new GUILevelInfo();
                    adventure.LevelInfo[i].Name = "Chapter " + (i + 1) + mark;
                    adventure.LevelInfo[i].Description = "The story of chapter " + (i + 1) + "." + mark;
                    adventure.LevelInfo[i].Preview = Levels.Art("Chapter" + (i + 1));
                }
                // The chapter list on the left, the chosen chapter's panel on the right.
                At(adventure.Title.Position, 20, 20, 760, 30);
                At(adventure.ScrollView.Position, 20, 60, 300, 470);
                At(adventure.BackgroundLeft.Position, 20, 60, 300, 470);
                // The scroll content is 462 high, just under the view's 470.
                At(adventure.ScrollView.ContentPosition, 0, 0, 280, 462);
                At(adventure.ScrollViewItem.Position, 3, 0, 280, 30);
                At(adventure.BackButton.Position, 20, 545, 200, 40);
                GUILevelSetup panel = adventure.RightPanel;
                adventure.BackgroundLeft.Content.text = adventure.BackgroundRight.Content.text = panel.PreviewImage.Content.text = string.Empty;
                // The panel rectangle and the right background share one place, from (340, 60) to
                // (780, 585).
                At(panel.Rect, 340, 60, 440, 525);
                At(adventure.BackgroundRight.Position, 340, 60, 440, 525);
                At(panel.NameLabel.Position, 10, 10, 420, 30);
                At(panel.DescriptionLabel.Position, 10, 44, 420, 60);
                At(panel.PreviewImage.Position, 10, 108, 200, 150);
                At(panel.PartsLabel.Position, 10, 262, 420, 30);
                At(panel.TimeLabelText.Position, 10, 296, 180, 30);
                At(panel.TimeLabelNumbers.Position, 220, 296, 200, 30);
                // The gold and silver medals left of their times, the second and third line of the numbers.
                panel.Medals.GoldMedal = Levels.Art("GoldMedal", 16, 16);
                panel.Medals.SilverMedal = Levels.Art("SilverMedal", 16, 16);
                // The chained assignment below gives both the vertical padding and the row offset
                // 16, the height of the 16 by 16 medal art.
                panel.Medals.GoldSilverPaddingX = 190;
                panel.Medals.GoldSilverPaddingY = panel.Medals.RowOffset = 16;
                At(panel.TimerCheckbox.Position, 10, 420, 200, 30);
                At(panel.PlayButton.Position, 230, 470, 200, 40);
            }
            Say(data.english, data.german, s => s.Window.Content, "Adventure");
            Say(data.english, data.german, s => s.Title.Content, "Choose a chapter");
            // The selector reaches into the right panel, so Say can set a nested control's text
            // just as it sets a top-level one.
            Say(data.english, data.german, s => s.RightPanel.TimerCheckbox.Content, "Use timer");
            return data;
        }

        public static GUISShipSelectionScreen_LanguageSwitcher ShipSelection()
        {
            GUISShipSelectionScreen_LanguageSwitcher data = GuiData.Switcher<GUISShipSelectionScreen_LanguageSwitcher, GUISShipSelectionScreen>();
            foreach (GUISShipSelectionScreen screen in new[] { data.english, data.german })
            {
                screen.ShipMargin = 10;
                screen.PartsSize = 48;
                screen.PartsColumns = 4;
                screen.PartsOffset = 4;
                // The ship on the left, its parts on the right, the buttons below.
                At(screen.Title.Position, 20, 30, 760, 30);
                At(screen.ShipBackground.Position, 20, 70, 440, 450);
                At(screen.ShipTitle.Position, 30, 80, 420, 30);
                At(screen.Ship.Position, 30, 120, 420, 390);
                At(screen.PartsBackground.Position, 480, 70, 300, 450);
                At(screen.PartsHeader.Position, 490, 80, 280, 30);
                At(screen.PartsArea.Position, 490, 120, 280, 390);
                At(screen.CancelButton.Position, 20, 540, 200, 40);
                At(screen.EditButton.Position, 300, 540, 200, 40);
                At(screen.AcceptButton.Position, 580, 540, 200, 40);
                // The chained assignment blanks the texts of both backgrounds and of the parts
                // area.
                screen.ShipBackground.Content.text = screen.PartsBackground.Content.text = screen.PartsArea.Content.text = string.Empty;
            }
            Say(data.english, data.german, s => s.Window.Content, "Ship selection");
            Say(data.english, data.german, s => s.Title.Content, "Select your ship");
            Say(data.english, data.german, s => s.ShipTitle.Content, "Your ship");
            Say(data.english, data.german, s => s.PartsHeader.Content, "Your parts");
            return data;
        }

        public static VRMissions Missions()
        {
            // Unlike the other assets, VRMissions is created directly. Only its switcher comes
            // from GuiData, and its german labels are marked with " (de)" by hand.
            VRMissions missions = new VRMissions();
            missions.missionsTextLS = GuiData.Switcher<GUISVRMissions_LanguageSwitcher, GUISVRMissions>();
            missions.missionsTextLS.english.LevelInfoShipParts = "Ship parts:";
            missions.missionsTextLS.english.LevelInfoBestTime = "Best time:";
            missions.missionsTextLS.german.LevelInfoShipParts = "Ship parts: (de)";
            missions.missionsTextLS.german.LevelInfoBestTime = "Best time: (de)";
            return missions;
        }

        public static GUISVRNotice_LanguageSwitcher VRNotice()
        {
            GUISVRNotice_LanguageSwitcher data = GuiData.Switcher<GUISVRNotice_LanguageSwitcher, GUISVRNotice>();
            Say(data.english, data.german, s => s.Window.Content, "VR missions");
            // Both the demo and the full-version messages are set; this method does not pick which
            // one is shown.
            Say(data.english, data.german, s => s.DemoVersionMessage.Content, "The VR missions are not in the demo. Get the full game to play them.");
            Say(data.english, data.german, s => s.FullVersionMessage.Content, "Complete chapter 3 to unlock the VR missions.");
            return data;
        }

        /// <summary>The same place in each aspect ratio.</summary>
        static void At(AspectRatioPosition position, float x, float y, float width, float height)
        {
            // The chained assignment gives the 4:3, 16:10 and 16:9 slots the same rectangle.
            position.Position_4_3 = position.Position_16_10 = position.Position_16_9 = new Rect(x, y, width, height);
        }

        /// <summary>Sets a text of the english asset and, marked "(de)", the german one's.</summary>
        static void Say<T>(T english, T german, Func<T, GUIContent> content, string text)
        {
            // The selector returns the GUIContent whose text is set, so one call covers any
            // control the lambda can reach in each variant.
            content(english).text = text;
            content(german).text = text + " (de)";
        }
    }
}

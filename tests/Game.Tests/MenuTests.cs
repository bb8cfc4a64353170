/*
 * Drives the game's main menu with scripted input inside xunit facts. Each [Fact] hands the name
 * of a static method to Fresh.Run. That method builds a GameRun, feeds it command text (key,
 * click, send, type, frames, screen) through Do, and checks the returned text dump of the GUI, the
 * engine log, PlayerPrefs and static state such as Profiles. Start creates the profile Ann with
 * chosen levels unlocked, and AtTheMainMenu also gets past the splash and clicks Welcome. Slide
 * and Center read GUIHost.LastFrame, so they only aim right after a Do has drawn the screen they
 * target.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu (level 1) and its screens, each played from the splash.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Space skips the splash and 110 frames let the menu appear; every run that begins at the
        /// splash puts this first.
        /// </summary>
        const string ToMenu = "key Space\nframes 110\n";

        /// <summary>The game from the splash, with a profile "Ann" made beforehand with these levels unlocked.</summary>
        static GameRun Start(params int[] unlocked)
        {
            // Passes null where FirstRun_ and NextRun_ pass the shared MENU_TESTS_DATA folder.
            return new GameRun("0", null, () =>
            {
                Profiles.Initialize();
                Profiles.CreateProfile("Ann", true);
                // Each number given is unlocked in turn; with no arguments the profile has no
                // levels unlocked.
                Array.ForEach(unlocked, Profiles.UnlockLevel);
            });
        }

        /// <summary>The main menu of a profile with these levels unlocked.</summary>
        static GameRun AtTheMainMenu(params int[] unlocked)
        {
            GameRun run = Start(unlocked);
            // With a profile already present, Welcome leads to the main menu; FirstRun_ shows the
            // same click opens the create-profile dialog when none exists.
            run.Do(ToMenu + "click Welcome\nframes 5");
            return run;
        }

        static NewMainMenu Menu
        {
            // Looked up again on every read, so it always reflects the objects currently in the
            // scene.
            get { return (NewMainMenu)UnityEngine.Object.FindObjectOfType(typeof(NewMainMenu)); }
        }

        /// <summary>
        /// Enter comes before mouse down, as for the other scene objects, and 60 frames let the
        /// adventure screen appear.
        /// </summary>
        const string Signpost = "send Signpost OnMouseEnter\nsend Signpost OnMouseDown\nframes 60\n";

        [Fact]
        public void WelcomeAndNavigation() => Fresh.Run(typeof(MenuTests), nameof(Welcome_));

        static void Welcome_()
        {
            GameRun run = Start();
            // Return does the same as clicking Welcome.
            string shown = run.Do(ToMenu + "key Return\nframes 5\nscreen");
            Assert.Contains("Button \"Settings\"", shown);
            // Only x and y of the label are matched; the width and height after the comma are left
            // open.
            Assert.Contains("Label \"1.0 Demo\" (959.8, 745,", shown);
            run.Do("frames 100");
            // After 100 more frames the camera sits exactly on LocatorMain.
            Assert.Equal(GameObject.Find("LocatorMain").transform.position, Camera.main.transform.position);
            Assert.Contains("Window \"Quit\"", run.Do("key Escape\nframes 5\nscreen"));
            // A second Escape closes the Quit window and the main menu's Exit button shows again.
            Assert.Contains("Button \"Exit\"", run.Do("key Escape\nframes 5\nscreen"));
            Assert.Contains("Window \"Settings\"", run.Do("click Settings\nframes 5\nscreen"));
            Assert.Contains("Button \"Exit\"", run.Do("click Back\nframes 5\nscreen"));
            // Clicking an empty spot draws the normal cursor at that point.
            Assert.Contains("NormalCursor (300, 200,", run.Do("click 300 200\nframes 1\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void FirstRunCreatesTheProfileTheNextRunGoesStraightToTheMenu()
        {
            // The environment variable carries the data folder across both Fresh.Run calls, so
            // NextRun_ reads the profile FirstRun_ saved.
            Environment.SetEnvironmentVariable("MENU_TESTS_DATA", GameRun.NewDataFolder());
            Fresh.Run(typeof(MenuTests), nameof(FirstRun_));
            Fresh.Run(typeof(MenuTests), nameof(NextRun_));
        }

        static void NextRun_()
        {
            GameRun run = new GameRun("0", Environment.GetEnvironmentVariable("MENU_TESTS_DATA"));
            Assert.Contains("Button \"Exit\"", run.Do(ToMenu + "click Welcome\nframes 5\nscreen"));
            Assert.Equal("Ann", Profiles.SelectedProfile.Name);
            run.AssertNoErrors();
        }

        static void FirstRun_()
        {
            GameRun run = new GameRun("0", Environment.GetEnvironmentVariable("MENU_TESTS_DATA"));
            // Typing only spaces must not count as a name.
            string dialog = run.Do(ToMenu + "click Welcome\nframes 5\ntype \"   \"\nframes 2\nscreen");
            Assert.Contains("Label \"Create a new profile\"", dialog);
            // Some button, the create button, ends with " disabled" while the name is blank.
            Assert.Contains(dialog.Split('\n'), line => line.StartsWith("Button", StringComparison.Ordinal) && line.EndsWith(" disabled", StringComparison.Ordinal));
            run.Do("click \"Type a name\"\nframes 2");
            // Clicking into the name field creates nothing yet.
            Assert.Empty(Profiles.PlayerProfiles);
            Assert.Contains("Button \"Exit\"", run.Do("type Ann\nframes 2\nclick \"Create the profile\"\nframes 5\nscreen"));
            Assert.Equal("Ann", Profiles.SelectedProfile.Name);
            // The profile file lands under the run's own data folder.
            Assert.True(File.Exists(Path.Combine(run.Data, "Profiles", "DemoProfiles.data")));
            run.AssertNoErrors();
        }

        [Fact]
        public void SettingsSaveApplyAndCancelRestores() => Fresh.Run(typeof(MenuTests), nameof(Settings_));

        static void Settings_()
        {
            GameRun run = AtTheMainMenu();
            // Quality to Fantastic, the third resolution, sound half, music off, fullscreen on; then Save.
            string settings = run.Do("click Settings\nframes 60\nscreen");
            // The Center("Toggle") click below takes the first Toggle of the frame, which is this
            // fullscreen toggle.
            Assert.Contains("Label \"Fullscreen\" (132, 634, 230, 30)\nToggle (372, 634, 30, 30)", settings);
            // All Slide and Center arguments are evaluated before Do runs, so every position comes
            // from the frame dumped by the previous screen command.
            run.Do(Slide(0, 0.99f) + Slide(1, 0.4f) + Slide(2, 0.5f) + Slide(3, 0.0f) + "click " + Center("Toggle") + "\nframes 1\nclick Save\nframes 2");
            Assert.Equal("Fantastic", PlayerPrefs.GetString("Quality"));
            // In this setup the third resolution is 1280 wide.
            Assert.Equal(1280, PlayerPrefs.GetInt("ScreenWidth"));
            // Compared to three decimal places, because a click position rarely lands exactly on
            // 0.5.
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundLevel"), 3);
            Assert.Equal(1, PlayerPrefs.GetInt("Fullscreen"));
            Assert.Equal(1280, Screen.width);
            Assert.Equal(0.0f, Sound.MusicVolume);
            Assert.True(Screen.fullScreen);
            // Changed again, then Cancel: the saved values come back.
            string shown = run.Do(Slide(0, 0.0f) + Slide(2, 0.0f) + "click Cancel\nframes 5\nclick Settings\nframes 5\nscreen");
            Assert.Contains("Label \"Fantastic\"", shown);
            // The sound slider shows the saved 0.5 again, not the 0.0 just set.
            Assert.Contains("value=0.5", shown);
            Assert.Equal("Fantastic", PlayerPrefs.GetString("Quality"));
            run.AssertNoErrors();
        }

        /// <summary>A click on the n-th slider of the screen (graphics, resolution, sound, music) at that fraction of its length.</summary>
        static string Slide(int n, float fraction)
        {
            // ElementAt throws when the frame has fewer than n + 1 sliders.
            Rect rect = GUIHost.LastFrame.Where(r => r.Kind == "HorizontalSlider").ElementAt(n).Rect;
            // Example: a slider at x 100 with width 200 and fraction 0.4 gives a click at x 180,
            // on the slider's vertical center.
            return "click " + (rect.x + fraction * rect.width) + " " + rect.center.y + "\nframes 1\n";
        }

        static string Center(string kind)
        {
            // First throws when the last frame has no element of that kind.
            Vector2 center = GUIHost.LastFrame.First(r => r.Kind == kind).Center;
            return center.x + " " + center.y;
        }

        [Fact]
        public void ASavedResolutionTheScreenDoesNotOfferFallsBackToTheFirst() => Fresh.Run(typeof(MenuTests), nameof(Resolution_));

        static void Resolution_()
        {
            GameRun run = new GameRun("0", null, () =>
            {
                // The saved 1000x700 is not a mode the screen offers, so settings fall back to the
                // first mode, 800x600.
                PlayerPrefs.SetInt("ScreenWidth", 1000);
                PlayerPrefs.SetInt("ScreenHeight", 700);
            });
            // This run creates no profile beforehand, so Welcome opens the create dialog and Ann
            // is made here.
            Assert.Contains("Label \"800x600 @ 60Hz\"", run.Do(ToMenu + "click Welcome\nframes 5\ntype Ann\nframes 2\nclick \"Create the profile\"\nframes 5\nclick Settings\nframes 5\nscreen"));
            // The fallback is applied to the screen, not only shown in the label.
            Assert.Equal(800, Screen.width);
            run.AssertNoErrors();
        }

        [Fact]
        public void ExitAndOKQuits() => Fresh.Run(typeof(MenuTests), nameof(Exit_));

        static void Exit_()
        {
            GameRun run = AtTheMainMenu();
            Assert.Contains("Do you really want to quit?", run.Do("click Exit\nframes 5\nscreen"));
            // After OK, the text Do returns contains "quit".
            Assert.Contains("quit", run.Do("click OK\nframes 2"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheCreditsScreenPlaysTheDemoTrailer() => Fresh.Run(typeof(MenuTests), nameof(Credits_));

        static void Credits_()
        {
            GameRun run = AtTheMainMenu();
            // Fetched before the click so its texture can be compared before and after the
            // credits.
            Renderer screen = GameObject.Find("Screen1").renderer;
            Assert.Contains("Button \"Back\"", run.Do("send Screen1 OnMouseEnter\nsend Screen1 OnMouseDown\nframes 5\nscreen"));
            Assert.Equal("DemoTrailer", screen.material.mainTexture.name);
            // The credits sound belongs to the GoToCredits component on the same screen object.
            Assert.True(((GoToCredits)screen.GetComponent(typeof(GoToCredits))).CreditsSound.IsPlaying);
            Assert.Contains("Button \"Exit\"", run.Do("key Escape\nframes 5\nscreen"));
            Assert.Equal("BlackScreen", screen.material.mainTexture.name);
            // Do reports an object it can't find in its returned text instead of throwing.
            Assert.Contains("no object Screen2", run.Do("send Screen2 OnMouseDown"));
            run.AssertNoErrors();
        }

        [Fact]
        public void BuyOpensTheStoreAndAMissingOpenerIsLogged() => Fresh.Run(typeof(MenuTests), nameof(Buy_));

        static void Buy_()
        {
            GameRun run = AtTheMainMenu();
            Assert.Contains("Window \"Buy the full game\"", run.Do("click Buy\nframes 5\nscreen"));
            string path = Environment.GetEnvironmentVariable("PATH");
            // With an empty PATH no program is found to open the store link, so that path of the
            // Buy window runs.
            Environment.SetEnvironmentVariable("PATH", string.Empty);
            try
            {
                Assert.Contains("Button \"Exit\"", run.Do("click OK\nframes 5\nscreen"));
            }
            finally
            {
                // Restored in finally so a failed assertion doesn't leave later runs without a
                // PATH.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // The failure to open the store is only logged; the menu still returns to the main
            // screen.
            Assert.Contains(Engine.Log, line => line.Contains("Can't open http://studio.example/games/store"));
            // Cancel closes the Buy window without trying to open anything.
            Assert.Contains("Button \"Exit\"", run.Do("click Buy\nframes 5\nclick Cancel\nframes 5\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void F1PausesAndResumesTheMusic() => Fresh.Run(typeof(MenuTests), nameof(Music_));

        static void Music_()
        {
            GameRun run = AtTheMainMenu();
            Sound music = GameObject.Find("Music").GetComponent<Sound>();
            // The menu music is already playing when the main menu shows.
            Assert.True(music.IsPlaying);
            run.Do("key F1\nframes 2");
            Assert.False(music.IsPlaying);
            run.Do("key F1\nframes 2");
            Assert.True(music.IsPlaying);
            run.AssertNoErrors();
        }

        [Fact]
        public void TheSystemLanguageGermanPicksTheGermanData() => Fresh.Run(typeof(MenuTests), nameof(German_));

        static void German_()
        {
            string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            // LC_ALL overrides LANG in POSIX locale lookup, so it is cleared for the German
            // setting to take effect.
            Environment.SetEnvironmentVariable("LC_ALL", null);
            try
            {
                GameRun run = Start();
                Assert.Contains("Button \"Welcome (de)\"", run.Do(ToMenu + "screen"));
                Assert.Contains("Button \"Settings (de)\"", run.Do("key Return\nframes 5\nscreen"));
                // Stricter than AssertNoErrors alone: no log line may even begin with Error.
                Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Error", StringComparison.Ordinal));
                run.AssertNoErrors();
            }
            finally
            {
                // Both variables are restored even if an assertion above fails.
                Environment.SetEnvironmentVariable("LANG", lang);
                Environment.SetEnvironmentVariable("LC_ALL", all);
            }
        }

        [Fact]
        public void ProfilesAreManagedFromTheSettings() => Fresh.Run(typeof(MenuTests), nameof(ManageProfiles_));

        static void ManageProfiles_()
        {
            GameRun run = AtTheMainMenu();
            // The Profile page lists each profile as a toggle.
            Assert.Contains("Toggle \"Ann\"", run.Do("click Settings\nframes 5\nclick Profile\nframes 5\nscreen"));
            string list = run.Do("click \"Create New\"\nframes 5\ntype Bob\nframes 2\nclick \"Create the profile\"\nframes 5\nscreen");
            Assert.Contains("Toggle \"Bob\"", list);
            Assert.Equal(2, Profiles.PlayerProfiles.Count);
            Assert.Contains("Window \"Settings\"", run.Do("click Close\nframes 5\nscreen"));
            // Close on the profile list goes back to Settings, not to the main menu.
            Assert.Equal(NewMainMenu.MenuState.Settings, Menu.CurrentState);
            run.AssertNoErrors();
        }

        [Fact]
        public void TheSignpostStartsANewAdventureWithTheIntroMovie() => Fresh.Run(typeof(MenuTests), nameof(NewAdventure_));

        static void NewAdventure_()
        {
            GameRun run = AtTheMainMenu();
            // The signpost loads level 17, the intro movie.
            Assert.Contains("level 17 Level1Movie", run.Do(Signpost));
            // The movie keeps running through 60 frames without moving on by itself.
            Assert.DoesNotContain("level 18", run.Do("frames 60"));
            // Space skips the movie and loads level 18.
            Assert.Contains("level 18 LevelIntroText", run.Do("key Space\nframes 2"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheAdventureListShowsLockedLevelsDetailsAndMedalsAndPlays() => Fresh.Run(typeof(MenuTests), nameof(AdventureList_));

        static void AdventureList_()
        {
            GameRun run = AtTheMainMenu(3);
            // Level 2 is completed in 50 seconds after the menu is already up, so the list built
            // earlier doesn't show it.
            Profiles.CompletedCampainLevel(2, TimeSpan.FromSeconds(50));
            // The list is built when the main screen shows: back out and in again.
            string chapter1 = run.Do("key Escape\nframes 5\nkey Escape\nframes 5\n" + Signpost + "click \"Chapter 1\"\nframes 2\nscreen");
            Assert.Contains("Label \"Your best:\"", chapter1);
            // The dump writes line breaks inside a label as a backslash and n, so each element
            // stays on one line.
            Assert.Contains("Label \"0:50.00\\n1:00.00\\n1:30.00\"", chapter1);
            // Exactly two gold medals appear in the chapter 1 view.
            Assert.Equal(2, chapter1.Split('\n').Count(line => line.StartsWith("Box image=GoldMedal", StringComparison.Ordinal)));
            Assert.Contains("Label \"Parts: 0/3\"", chapter1);
            Assert.Contains("Box image=GoldMedal (652, 456, 16, 16)\nBox image=SilverMedal (652, 472, 16, 16)", chapter1);
            Assert.DoesNotContain("Background", chapter1);
            // Chapter 4 is not unlocked, so its Play button is disabled.
            Assert.Contains("Button \"Play\" (682, 614, 200, 40) disabled", run.Do("click \"Chapter 4\"\nframes 2\nscreen"));
            string chapter2 = run.Do("click \"Chapter 2\"\nframes 2\nscreen");
            Assert.Contains("Label \"Not yet completed!\"", chapter2);
            // The newline right after the rectangle shows this Play button has no " disabled".
            Assert.Contains("Button \"Play\" (682, 614, 200, 40)\n", chapter2);
            Assert.Contains("level 18 LevelIntroText", run.Do("click Play\nframes 60"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheShipIsChosenBeforeALevelAndCanBeEdited() => Fresh.Run(typeof(MenuTests), nameof(ShipSelection_));

        static void ShipSelection_()
        {
            // Levels 3 and 4 are unlocked.
            GameRun run = AtTheMainMenu(3, 4);
            string selection = run.Do(Signpost + "click \"Chapter 3\"\nframes 2\nclick Play\nframes 5\nscreen");
            Assert.Contains("Label \"Select your ship\"", selection);
            // Cancel in ship selection goes back to the adventure window.
            Assert.Contains("Window \"Adventure\"", run.Do("click Cancel\nframes 5\nscreen"));
            run.Do("click Play\nframes 5\nclick Edit\nframes 5");
            Assert.True(ShipBuilder.InBuildMode);
            // Exit leaves build mode and returns to the selection with its Accept button.
            Assert.Contains("Button \"Accept\"", run.Do("click Exit\nframes 5\nscreen"));
            Assert.False(ShipBuilder.InBuildMode);
            Assert.Contains("level 18 LevelIntroText", run.Do("click Accept\nframes 60"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheShipOMaticOpensWithLevel4AndBuildsAShip()
        {
            // Locked and unlocked cases run in separate Fresh.Run calls, each with its own
            // profile.
            Fresh.Run(typeof(MenuTests), nameof(ShipOMaticLocked_));
            Fresh.Run(typeof(MenuTests), nameof(ShipOMatic_));
        }

        static void ShipOMaticLocked_()
        {
            AtTheMainMenu().Do("send ShipOMatic OnMouseEnter\nsend ShipOMatic OnMouseDown\nframes 5");
            // Without level 4 the ShipOMatic click leaves the menu in the Main state.
            Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
        }

        static void ShipOMatic_()
        {
            GameRun run = AtTheMainMenu(4);
            // Mouse down alone, without OnMouseEnter, opens the ShipOMatic here.
            Assert.Contains("Button \"Build\"", run.Do("send ShipOMatic OnMouseDown\nframes 5\nscreen"));
            ShipBuilder builder = (ShipBuilder)UnityEngine.Object.FindObjectOfType(typeof(ShipBuilder));
            // A new ship, a straight beam above the cabin, then Exit, saving it as "Beam".
            run.Do("click Build\nframes 5\nclick \"New ship\"\nframes 5\nclick \"Straight beam\"\nframes 3\nclick 512 352\nframes 3");
            // While building, parts are unlimited; after saving the mode is back to Unlocked.
            Assert.Equal(ShipParts.Unlimited, Profiles.ModuleTracker.Mode);
            // Two parts: the cabin and the beam; Cast<object> lets Count run over the blueprint as
            // plain IEnumerable.
            Assert.Equal(2, builder.Controller.GetCurrentBlueprint().Cast<object>().Count());
            Assert.Contains("Button \"Build\"", run.Do("click Exit\nframes 3\nclick Yes\nframes 5\ntype Beam\nframes 2\nclick OK\nframes 5\nscreen"));
            // Single throws unless exactly one saved ship is named Beam.
            Assert.Equal(2, ShipBlueprint.LoadShips().Single(ship => ship.Name == "Beam").Cast<object>().Count());
            Assert.Equal(NewMainMenu.MenuState.ShipBuilder, Menu.CurrentState);
            Assert.Equal(ShipParts.Unlocked, Profiles.ModuleTracker.Mode);
            // Cancel in the browser returns to the ShipOMatic screen.
            Assert.Contains("Button \"Build\"", run.Do("click Browse\nframes 5\nclick Cancel\nframes 5\nscreen"));
            Assert.Contains("Label \"Beam\"", run.Do("click Browse\nframes 5\nclick Beam\nframes 2\nclick OK\nframes 5\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheBlackboardInTheDemoSaysLeaderboardsAreNotInTheDemo() => Fresh.Run(typeof(MenuTests), nameof(Blackboard_));

        static void Blackboard_()
        {
            GameRun run = AtTheMainMenu();
            run.Do("send Blackboard OnMouseEnter\nsend Blackboard OnMouseOver\nsend Blackboard OnMouseDown\nframes 5");
            string locked = run.Do("click \"Show leaderboards\"\nframes 5\nscreen");
            Assert.Contains("not available in the Demo version", locked);
            // Back stays disabled while the demo message is shown.
            Assert.Contains("Button \"Back\" (20, 40, 230, 30) disabled", locked);
            // Bummer... dismisses the message, and the newline after the rectangle shows Back
            // enabled again.
            Assert.Contains("Button \"Back\" (20, 40, 230, 30)\n", run.Do("click Bummer...\nframes 5\nscreen"));
            Assert.Contains("Button \"Exit\"", run.Do("click Back\nframes 5\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheTimerToggleIsKeptAndShowsTheTimerInTheLevel() => Fresh.Run(typeof(MenuTests), nameof(Timer_));

        static void Timer_()
        {
            GameRun run = AtTheMainMenu(3);
            // Return from the main menu opens the adventure screen, where the Use timer toggle and
            // the chapter list are clicked.
            run.Do("key Return\nframes 60\nclick \"Use timer\"\nframes 2");
            // The toggle's value is stored in the profile.
            Assert.True(Profiles.UseTimer());
            Assert.Contains("level 17 Level1Movie", run.Do("click \"Chapter 1\"\nframes 2\nclick Play\nframes 60"));
            // The timer shows in the level that Play started.
            Assert.True(GameTimer.Visible);
            run.AssertNoErrors();
        }
    }
}

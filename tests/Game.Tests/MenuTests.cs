using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu (level 1) and its screens, each job run from the splash.</summary>
    public class MenuTests
    {
        const string ToMenu = "key Space\nframes 110\n";

        /// <summary>The game from the splash; with a profile "Ann" made beforehand with these levels unlocked, or none.</summary>
        static GameRun Start(params int[] unlocked)
        {
            return new GameRun("0", null, unlocked == NoProfile ? null : (Action)(() =>
            {
                Profiles.Initialize();
                Profiles.CreateProfile("Ann", true);
                Array.ForEach(unlocked, Profiles.UnlockLevel);
            }));
        }

        static readonly int[] NoProfile = new int[0];

        /// <summary>The main menu of a profile with these levels unlocked.</summary>
        static GameRun Main(params int[] unlocked)
        {
            GameRun run = Start(unlocked);
            run.Do(ToMenu + "click Welcome\nframes 5");
            return run;
        }

        static NewMainMenu Menu
        {
            get { return (NewMainMenu)UnityEngine.Object.FindObjectOfType(typeof(NewMainMenu)); }
        }

        [Fact]
        public void J2_WelcomeAndNavigation() => Fresh.Run(typeof(MenuTests), nameof(J2_));

        static void J2_()
        {
            GameRun run = Main();
            string shown = run.Do("screen");
            Assert.Contains("Button \"Settings\"", shown);
            Assert.Contains("Label \"1.0 Demo\" (959.8, 745,", shown);
            run.Do("frames 100");
            Assert.Equal(GameObject.Find("LocatorMain").transform.position, Camera.main.transform.position);
            Assert.Contains("Window \"Quit\"", run.Do("key Escape\nframes 5\nscreen"));
            Assert.Contains("Button \"Exit\"", run.Do("key Escape\nframes 5\nscreen"));
            Assert.Contains("Window \"Settings\"", run.Do("click Settings\nframes 5\nscreen"));
            Assert.Contains("Button \"Exit\"", run.Do("click Back\nframes 5\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void J3_FirstRunCreatesTheProfile() => Fresh.Run(typeof(MenuTests), nameof(J3_));

        static void J3_()
        {
            GameRun run = Start(NoProfile);
            string dialog = run.Do(ToMenu + "click Welcome\nframes 5\ntype \"   \"\nframes 2\nscreen");
            Assert.Contains("Label \"Create profile\"", dialog);
            Assert.Contains(dialog.Split('\n'), line => line.StartsWith("Button", StringComparison.Ordinal) && line.EndsWith(" disabled", StringComparison.Ordinal));
            run.Do("click Create\nframes 2");
            Assert.Empty(Profiles.PlayerProfiles);
            Assert.Contains("Button \"Exit\"", run.Do("type Ann\nframes 2\nclick Create\nframes 5\nscreen"));
            Assert.Equal("Ann", Profiles.SelectedProfile.Name);
            Assert.True(File.Exists(Path.Combine(run.Data, "Profiles", "DemoProfiles.data")));
            run.AssertNoErrors();
        }

        [Fact]
        public void J5_SettingsSaveApplyAndCancelRestores() => Fresh.Run(typeof(MenuTests), nameof(J5_));

        static void J5_()
        {
            GameRun run = Main();
            // Quality to Fantastic, the third resolution, sound half, music off, fullscreen on; then Save.
            run.Do("click Settings\nframes 60");
            run.Do(Slide(0, 0.99f) + Slide(1, 0.4f) + Slide(2, 0.5f) + Slide(3, 0.0f) + "click " + Center("Toggle") + "\nframes 1\nclick Save\nframes 2");
            Assert.Equal("Fantastic", PlayerPrefs.GetString("Quality"));
            Assert.Equal(1280, PlayerPrefs.GetInt("ScreenWidth"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundLevel"), 3);
            Assert.Equal(1, PlayerPrefs.GetInt("Fullscreen"));
            Assert.Equal(1280, Screen.width);
            Assert.Equal(0.0f, Sound.MusicVolume);
            Assert.True(Screen.fullScreen);
            // Changed again, then Cancel: the saved values come back.
            string shown = run.Do(Slide(0, 0.0f) + Slide(2, 0.0f) + "click Cancel\nframes 5\nclick Settings\nframes 5\nscreen");
            Assert.Contains("Label \"Fantastic\"", shown);
            Assert.Contains("value=0.5", shown);
            Assert.Equal("Fantastic", PlayerPrefs.GetString("Quality"));
            run.AssertNoErrors();
        }

        /// <summary>A click on the n-th slider of the screen (graphics, resolution, sound, music) at that fraction of its length.</summary>
        static string Slide(int n, float fraction)
        {
            Rect rect = GUIHost.LastFrame.Where(r => r.Kind == "HorizontalSlider").ElementAt(n).Rect;
            return "click " + (rect.x + fraction * rect.width) + " " + rect.center.y + "\nframes 1\n";
        }

        static string Center(string kind)
        {
            Vector2 center = GUIHost.LastFrame.First(r => r.Kind == kind).Center;
            return center.x + " " + center.y;
        }

        [Fact]
        public void J5_ASavedResolutionTheScreenDoesNotOfferFallsBackToTheFirst() => Fresh.Run(typeof(MenuTests), nameof(J5Resolution_));

        static void J5Resolution_()
        {
            GameRun run = new GameRun("0", null, () =>
            {
                PlayerPrefs.SetInt("ScreenWidth", 1000);
                PlayerPrefs.SetInt("ScreenHeight", 700);
            });
            Assert.Contains("Label \"800x600 @ 60Hz\"", run.Do(ToMenu + "click Welcome\nframes 5\ntype Ann\nframes 1\nclick Create\nframes 5\nclick Settings\nframes 5\nscreen"));
            Assert.Equal(800, Screen.width);
            run.AssertNoErrors();
        }

        [Fact]
        public void J6_ExitAndOKQuits() => Fresh.Run(typeof(MenuTests), nameof(J6_));

        static void J6_()
        {
            GameRun run = Main();
            Assert.Contains("Do you really want to quit?", run.Do("click Exit\nframes 5\nscreen"));
            Assert.Contains("quit", run.Do("click OK\nframes 2"));
            run.AssertNoErrors();
        }

        [Fact]
        public void J23_TheCreditsScreenPlaysTheDemoTrailer() => Fresh.Run(typeof(MenuTests), nameof(J23_));

        static void J23_()
        {
            GameRun run = Main();
            Renderer screen = GameObject.Find("Screen1").renderer;
            Assert.Contains("Button \"Back\"", run.Do("send Screen1 OnMouseEnter\nsend Screen1 OnMouseDown\nframes 5\nscreen"));
            Assert.Equal("DemoTrailer", screen.material.mainTexture.name);
            Assert.True(((GoToCredits)screen.GetComponent(typeof(GoToCredits))).CreditsSound.IsPlaying);
            Assert.Contains("Button \"Exit\"", run.Do("key Escape\nframes 5\nscreen"));
            Assert.Equal("BlackScreen", screen.material.mainTexture.name);
            run.AssertNoErrors();
        }

        [Fact]
        public void J25_BuyOpensTheStoreAndAMissingOpenerIsLogged() => Fresh.Run(typeof(MenuTests), nameof(J25_));

        static void J25_()
        {
            GameRun run = Main();
            Assert.Contains("Window \"Buy the full game\"", run.Do("click Buy\nframes 5\nscreen"));
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", string.Empty);
            try
            {
                Assert.Contains("Button \"Exit\"", run.Do("click OK\nframes 5\nscreen"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.Contains(Engine.Log, line => line.Contains("Can't open http://studio.example/games/store"));
            Assert.Contains("Button \"Exit\"", run.Do("click Buy\nframes 5\nclick Cancel\nframes 5\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void J27_F1PausesAndResumesTheMusic() => Fresh.Run(typeof(MenuTests), nameof(J27_));

        static void J27_()
        {
            GameRun run = Main();
            Sound music = GameObject.Find("Music").GetComponent<Sound>();
            Assert.True(music.IsPlaying);
            run.Do("key F1\nframes 2");
            Assert.False(music.IsPlaying);
            run.Do("key F1\nframes 2");
            Assert.True(music.IsPlaying);
            run.AssertNoErrors();
        }

        [Fact]
        public void J31_TheSystemLanguageGermanPicksTheGermanData() => Fresh.Run(typeof(MenuTests), nameof(J31_));

        static void J31_()
        {
            string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            Environment.SetEnvironmentVariable("LC_ALL", null);
            try
            {
                GameRun run = Start();
                Assert.Contains("Button \"Welcome (de)\"", run.Do(ToMenu + "screen"));
                Assert.Contains("Button \"Settings (de)\"", run.Do("key Return\nframes 5\nscreen"));
                run.AssertNoErrors();
            }
            finally
            {
                Environment.SetEnvironmentVariable("LANG", lang);
                Environment.SetEnvironmentVariable("LC_ALL", all);
            }
        }
    }
}

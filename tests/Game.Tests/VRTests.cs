using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The VR screen of the main menu, a VR mission and its results, custom levels in the VR list.</summary>
    public class VRTests
    {
        /// <summary>
        /// From the splash to the VR screen: Space, then Welcome, then the VR door clicked by
        /// sending it OnMouseDown. The frames between give each screen time to come up before the
        /// next input.
        /// </summary>
        const string ToVR = "key Space\nframes 110\nclick Welcome\nframes 5\nsend VRDoor OnMouseDown\nframes 100\n";
        /// <summary>From the VR list: Play, the ship selection's Accept, the loading text typed out, the mission level.</summary>
        const string Play = "click Play\nframes 5\nclick Accept\nframes 40\n";
        /// <summary>In a mission: the ship spawns, reaches the goal, and the results screen follows.</summary>
        const string Finish = "frames 150\nsend Goal OnTriggerEnter Ship\nframes 300\n";

        /// <summary>
        /// The game from the splash with a profile "Ann" that completed these campaign levels and these VR missions
        /// (mission ID, seconds); the full edition if full.
        /// </summary>
        static GameRun Start(bool full, int[] levels, params int[] missions)
        {
            return new GameRun("0", null, () =>
            {
                if (full)
                {
                    GameRun.FullEdition();
                }
                Profiles.Initialize();
                Profiles.CreateProfile("Ann", true);
                Array.ForEach(levels, level => Profiles.CompletedCampainLevel(level, TimeSpan.FromMinutes(1)));
                // Missions come in pairs of mission ID and seconds, so an odd count throws at
                // missions[i + 1]. For example, Start(true, Level4, 0, 45) means mission 0 in 45
                // s.
                for (int i = 0; i < missions.Length; i += 2)
                {
                    Profiles.CompletedVRLevel(missions[i], TimeSpan.FromSeconds(missions[i + 1]));
                }
            });
        }

        /// <summary>
        /// The campaign levels up to 4. Locked_ leaves out 4 and the VR missions stay locked.
        /// </summary>
        static readonly int[] Level4 = { 2, 3, 4 };

        /// <summary>The list item NAME selected, and the Play button disabled, wherever the screen places them.</summary>
        static string On(string name) => "Toggle \"" + name + "\" \\([^)]*\\) on\n";
        const string PlayDisabled = "Button \"Play\" \\([^)]*\\) disabled";

        [Fact]
        public void DemoDoorShowsTheNoticeAndNothingOpens() => Fresh.Run(typeof(VRTests), nameof(Demo_));

        static void Demo_()
        {
            GameRun run = Start(false, Level4);
            string shown = run.Do(ToVR + "screen");
            Assert.Contains("Label \"The VR missions are not in the demo. Get the full game to play them.\"", shown);
            Assert.Matches(PlayDisabled, shown);
            // Return closes the notice; Play and OK must then lead nowhere.
            string after = run.Do("key Return\nframes 5\nclick Play\nframes 5\nclick OK\nframes 3\nscreen");
            Assert.DoesNotContain("Select your ship", after);
            Assert.DoesNotContain("not in the demo", after);
            // Every level load shows as a "level N Name" line, so no "level" at all means nothing
            // was loaded.
            Assert.DoesNotContain("level", after);
            run.AssertNoErrors();
        }

        [Fact]
        public void MissionListPlayGoalResultsReplayAndMenu() => Fresh.Run(typeof(VRTests), nameof(Full_));

        static void Full_()
        {
            GameRun run = Start(true, Level4);
            string list = run.Do(ToVR + "screen");
            // Sorted by sortID, not by the order of the assets; the first selected, with its details.
            Assert.Matches("Toggle \"Test flight\".* on\n.*Toggle \"Scrapyard\".*\n.*Toggle \"Lean build\"", list);
            Assert.Contains("Label \"Fly Bob through the gate.\"", list);
            Assert.Contains("Label \"Available parts unlimited\"", list);
            Assert.Contains("Label \"Not completed\"", list);
            Assert.Matches(On("Scrapyard"), run.Do("key DownArrow\nframes 3\nscreen"));
            // Up from Scrapyard goes to Test flight; up again wraps to the last item, Lean build.
            Assert.Matches(On("Lean build"), run.Do("key UpArrow\nframes 3\nkey UpArrow\nframes 3\nscreen"));
            // Down from the last item wraps to the first.
            Assert.Matches(On("Test flight"), run.Do("key DownArrow\nframes 3\nscreen"));
            Assert.Matches(On("Scrapyard"), run.Do("click Scrapyard\nframes 3\nscreen"));

            // A double click on an item selects it and goes on to the ship selection.
            Assert.Contains("Label \"Select your ship\"", run.Do("click \"Test flight\"\nframes 1\nclick \"Test flight\"\nframes 5\nscreen"));
            // Only 20 frames in: the loading text is still being typed out, so only its start is
            // checked.
            string loading = run.Do("click Accept\nframes 20\nscreen");
            Assert.Contains("level 20 VRLoadingScreen", loading);
            Assert.Contains("Label \"VR mission: Test fl", loading);
            Assert.Contains("level 25 VRTestFlight", run.Do("frames 20"));
            string results = run.Do(Finish + "screen");
            Assert.Contains("level 19 ResultsScreen", results);
            Assert.Contains("Label \"Mission 1 complete\"", results);
            Assert.True(Profiles.IsVRLevelCompleted(0));
            string time = Utility.FormatTime(Profiles.GetBestTimeVR(0));
            // The dump writes a line break inside a label as \n, so the label holds the time
            // followed by a line break.
            Assert.Contains("Label \"" + time + "\\n\"", results);

            string replay = run.Do("click Replay\nframes 5\n" + "click Accept\nframes 40\n" + Finish + "screen");
            Assert.Contains("level 20 VRLoadingScreen\nlevel 25 VRTestFlight\nlevel 19 ResultsScreen", replay);
            // On the second completion the results show a best time beside the time.
            Assert.Contains("Time\\nBest time\\n", replay);
            string menu = run.Do("click Menu\nframes 5\nscreen");
            Assert.Contains("level 1 MainMenu", menu);
            Assert.Contains("Window \"VR missions\"", menu);
            Assert.Contains("Label \"" + Utility.FormatTime(Profiles.GetBestTimeVR(0)) + "\"", menu);
            run.AssertNoErrors();
        }

        [Fact]
        public void MissionNotYetCompletedShowsNoBestTime() => Fresh.Run(typeof(VRTests), nameof(BestTime_));

        static void BestTime_()
        {
            // Test flight done in 45 s: silver (under 1:00), not gold (under 0:30); Scrapyard never done.
            GameRun run = Start(true, Level4, 0, 45);
            string done = run.Do(ToVR + "screen");
            Assert.Contains("Label \"0:45.00\"", done);
            // 45 s is under 1:00 but not under 0:30, so the medal is silver.
            Assert.Contains("Label image=SmallSilverMedal (812, 334, 24, 24)", done);
            string notDone = run.Do("key DownArrow\nframes 3\nscreen");
            Assert.Contains("Label \"Not completed\"", notDone);
            Assert.DoesNotContain("0:45.00", notDone);
            // The medal label keeps its place when there is no medal; only the image goes.
            Assert.Contains("Label (812, 334, 24, 24)", notDone);
            run.AssertNoErrors();
        }

        [Fact]
        public void FullEditionLockedUntilLevel4IsCompleted() => Fresh.Run(typeof(VRTests), nameof(Locked_));

        static void Locked_()
        {
            GameRun run = Start(true, new[] { 2, 3 });
            string shown = run.Do(ToVR + "screen");
            Assert.Contains("Label \"Complete chapter 3 to unlock the VR missions.\"", shown);
            Assert.Matches(PlayDisabled, shown);
            // Even a double click on a mission followed by Play must not reach the ship selection.
            string after = run.Do("key Return\nframes 5\nclick OK\nframes 3\nclick \"Test flight\"\nframes 1\nclick \"Test flight\"\nframes 5\nclick Play\nframes 5\nscreen");
            Assert.DoesNotContain("Select your ship", after);
            run.AssertNoErrors();
        }

        [Fact]
        public void LevelSavedInTheEditorPlaysToItsGoalAndKeepsItsBestTime() => Fresh.Run(typeof(VRTests), nameof(Custom_));

        static void Custom_()
        {
            GameRun run = Start(true, Level4);
            // From the VR screen into the editor: a goal placed, the level saved as "mine", back to the VR screen.
            Assert.Contains("level 22 Ed", run.Do(ToVR + "click Editor\nframes 5"));
            // Alpha4 takes the goal, the click places it, S opens saving, and "mine" is typed as
            // the name.
            run.Do("key Alpha4\nclick 560 500\nframes 2\nkey S\nframes 2\ntype mine\nframes 2\nclick Save\nframes 2");
            Assert.True(File.Exists(Path.Combine(run.Data, "Levels", "mine.BobEd")));
            string list = run.Do("click Exit\nframes 5\nscreen");
            Assert.Contains("Toggle \"mine\"", list);
            Assert.Contains("Window \"VR missions\"", list);
            // Up from the first item wraps to the last, the custom level.
            Assert.Matches(On("mine"), run.Do("key UpArrow\nframes 3\nscreen"));
            // A custom level loads through EdLoader instead of a mission level.
            Assert.Contains("level 20 VRLoadingScreen\nlevel 21 EdLoader", run.Do(Play));
            // The file's goal is a VR goal: the time is kept for the level; Replay plays it again, Menu shows it in the list.
            string goal = Finish.Replace("Goal", "Goal(Clone)");
            Assert.Contains("level 19 ResultsScreen", run.Do(goal));
            Assert.True(Profiles.IsCustomVRLevelCompleted("mine.BobEd"));
            string replay = run.Do("click Replay\nframes 5\nclick Accept\nframes 40\n" + goal + "screen");
            Assert.Contains("level 20 VRLoadingScreen\nlevel 21 EdLoader\nlevel 19 ResultsScreen", replay);
            Assert.Contains("Time\\nBest time\\n", replay);
            string best = Utility.FormatTime(Profiles.GetBestTimeCustomVR("mine.BobEd"));
            // Back in the menu the selection is on the first item again, so Up wraps to "mine".
            Assert.Contains("Label \"" + best + "\"", run.Do("click Menu\nframes 5\nkey UpArrow\nframes 3\nscreen"));
            run.AssertNoErrors();
        }
    }
}

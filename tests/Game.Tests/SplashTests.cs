/*
 * Runs the splash screen level and the game's start checks in fresh runs: a key press shortens the
 * splash, and without one the splash moves to the main menu only after its wait. Starting straight
 * into certain levels is refused, with a one-line message as the run's whole output.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The splash screen of level 0.</summary>
    public class SplashTests
    {
        [Fact]
        public void KeySkipsTheWaitAndNoKeyMovesOnAfterItsTime()
        {
            Fresh.Run(typeof(SplashTests), nameof(KeySkips));
            Fresh.Run(typeof(SplashTests), nameof(NoKeyWaits));
        }

        static void KeySkips()
        {
            GameRun run = new GameRun("0");
            // Ten frames in, the screen dump shows the box and the logo.
            string shown = run.Do("frames 10\nscreen");
            Assert.Contains("Box", shown);
            Assert.Contains("Logo", shown);
            // After Space, 110 frames are enough to reach the main menu at level 1.
            Assert.Contains("level 1 MainMenu", run.Do("key Space\nframes 110"));
            run.AssertNoErrors();
        }

        static void NoKeyWaits()
        {
            GameRun run = new GameRun("0");
            // Without a key, 200 frames are not yet enough and 60 more are, so the wait ends
            // between frame 200 and frame 260.
            Assert.DoesNotContain("level 1", run.Do("frames 200"));
            Assert.Contains("level 1 MainMenu", run.Do("frames 60"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheStartRefusesALevelTheGameNeverStartsThatWay() => Fresh.Run(typeof(SplashTests), nameof(Refused));

        /// <summary>Levels the demo lacks, levels that only follow another one, and the adventure before any profile.</summary>
        static void Refused()
        {
            foreach (string scene in new[] { "Level10", "LevelEndMovie", "VRTestFlight" })
            {
                // The run never starts: the refusal is its whole output.
                Assert.Equal("The level " + scene + " is not in the demo\n", new GameRun(scene).Output.ToString());
            }
            foreach (string scene in new[] { "LevelIntroText", "ResultsScreen", "VRLoadingScreen", "EdLoader" })
            {
                Assert.Equal("The level " + scene + " only follows another level, which sets what it shows\n", new GameRun(scene).Output.ToString());
            }
            // A fresh data folder has no profile, so Level3 is refused; the same folder with a
            // profile created in the before action starts it.
            string data = GameRun.NewDataFolder();
            Assert.Equal("The level Level3 needs a profile: create one from the main menu first\n", new GameRun("Level3", data).Output.ToString());
            GameRun run = new GameRun("Level3", data, () => Profiles.CreateProfile("Ann", true));
            run.Do("frames 10");
            // Once loaded, Level3 is reported as level 4.
            Assert.Contains("level 4 Level3", run.Output.ToString());
            run.AssertNoErrors();
        }
    }
}

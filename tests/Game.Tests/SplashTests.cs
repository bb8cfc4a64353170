using Xunit;

namespace Game.Tests
{
    /// <summary>J1: the splash screen of level 0.</summary>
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
            string shown = run.Do("frames 10\nscreen");
            Assert.Contains("Box", shown);
            Assert.Contains("Logo", shown);
            Assert.Contains("level 1 MainMenu", run.Do("key Space\nframes 110"));
            run.AssertNoErrors();
        }

        static void NoKeyWaits()
        {
            GameRun run = new GameRun("0");
            Assert.DoesNotContain("level 1", run.Do("frames 200"));
            Assert.Contains("level 1 MainMenu", run.Do("frames 60"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheDemoStartsNoLevelItDoesNotHave() => Fresh.Run(typeof(SplashTests), nameof(NotInTheDemo));

        static void NotInTheDemo()
        {
            foreach (string scene in new[] { "Level10", "LevelEndMovie", "VRTestFlight" })
            {
                Assert.Equal("The level " + scene + " is not in the demo\n", new GameRun(scene).Output.ToString());
            }
            Assert.Contains("level 4 Level3", new GameRun("Level3").Output.ToString());
        }
    }
}

/*
 * Plays the campaign through the player harness. Play starts a scene after its beforeStart hook
 * sets up the profile "Bob", the timer choice and the chosen ship. Bodies then step frames, keys,
 * clicks and trigger messages through GameRun.Do, waiting 150 frames for the start effect before
 * acting. Output lines "level N name" show which scene was loaded, while Hud and Press read the
 * GUI's last frame. Bodies that need saved profile data from an earlier body run through Share,
 * which puts one data folder in AppContext for them all.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The adventure from the intro movie through a level's frame to its goal.</summary>
    public class LevelTests
    {
        /// <summary>A level started with a profile (the first-run dialog's part); the ship is active after the start effect.</summary>
        static GameRun Play(string scene, bool timer = false, Action before = null, Func<ShipBlueprint> ship = null)
        {
            // Shared() gives the folder of the current Share call, or a new folder when the body
            // runs alone.
            return new GameRun(scene, Shared(), () =>
            {
                // before runs ahead of the profile setup, for example to register the full edition
                // or to switch the language.
                if (before != null)
                {
                    before();
                }
                Profiles.Initialize();
                // In a shared folder a later body finds Bob already saved, so he is created only
                // when no profile is selected.
                if (Profiles.SelectedProfile == null)
                {
                    Profiles.CreateProfile("Bob", true);
                }
                Profiles.UseTimer(timer);
                Profiles.SelectProfile("Bob");
                // Null leaves the campaign without a chosen ship.
                ShipBlueprint.CurrentCampainShip = ship != null ? ship() : null;
            });
        }

        /// <summary>The data folder the bodies of one test share (AppContext data outlives each fresh copy of the game).</summary>
        static string Shared()
        {
            // AppContext lives in the core library, which Fresh does not load anew, so a value set
            // by Share is still seen inside each fresh copy.
            return AppContext.GetData("LevelTests.Data") as string ?? GameRun.NewDataFolder();
        }

        static void Share(params string[] bodies)
        {
            // Each Share call gets a new folder, and finally removes it from AppContext so later
            // tests do not pick it up.
            AppContext.SetData("LevelTests.Data", GameRun.NewDataFolder());
            try
            {
                // Bodies run in the given order, each in its own fresh copy; PickedUpBefore relies
                // on PickUp having saved first.
                foreach (string body in bodies)
                {
                    Fresh.Run(typeof(LevelTests), body);
                }
            }
            finally
            {
                AppContext.SetData("LevelTests.Data", null);
            }
        }

        static GameObject Ship
        {
            // Looked up on every read, because rebuilding the ship destroys the old clone and
            // spawns a new one.
            get { return Engine.FindAny("Ship(Clone)"); }
        }

        /// <summary>The pictures the HUD drew, in order ("Time", digits, ":", "Part", digits, "/", ...).</summary>
        static string Hud(GameRun run)
        {
            // Only labels that carry an image count, joined by spaces, so the string mirrors the
            // HUD's glyphs.
            return string.Join(" ", GUIHost.LastFrame.Where(r => r.Kind == "Label" && r.Image != null).Select(r => r.Image));
        }

        [Fact]
        public void MovieThenChapterTextThenTheFirstLevel() => Fresh.Run(typeof(LevelTests), nameof(MovieThenChapterText));

        static void MovieThenChapterText()
        {
            GameRun run = Play("Level1Movie");
            // After 153 frames the movie hands over to level 18, the chapter text.
            Assert.Contains("level 18 LevelIntroText", run.Do("frames 153"));
            // Ten frames later the text is still typing: the title and the first letters show, but
            // the prompt does not.
            string typing = run.Do("frames 10\nscreen");
            Assert.Contains("Label \"Chapter 1\"", typing);
            Assert.Contains("Label \"The st", typing);
            Assert.DoesNotContain("Press any key", typing);
            // Space finishes the typing at once and brings up the "Press any key" prompt. Any key,
            // here A, then loads level 2, Level1, behind a Loading label.
            string done = run.Do("key Space\nframes 2\nscreen");
            Assert.Contains("The story of chapter 1.\\nBob flies on.\"", done);
            Assert.Contains("Press any key", done);
            string loading = run.Do("key A\nframes 2\nscreen");
            Assert.Contains("level 2 Level1", loading);
            Assert.Contains("Label \"Loading\"", loading);
            run.AssertNoErrors();
        }

        [Fact]
        public void StartEffectThenHudAndThrusters() => Fresh.Run(typeof(LevelTests), nameof(StartEffectThenHud));

        static void StartEffectThenHud()
        {
            GameRun run = Play("Level2", timer: true, ship: TwoRockets);
            // 10 + 140 frames cover the start effect. Before it ends, the HUD draws no images and
            // the ship is inactive and has no ShipIdentifier. After it, the ship is active with
            // physics on.
            run.Do("frames 10");
            Assert.Equal("", Hud(run));
            Assert.False(Ship.active);
            Assert.Null(Ship.GetComponent<ShipIdentifier>());
            run.Do("frames 140");
            Assert.True(Ship.active);
            Assert.False(Ship.rigidbody.isKinematic);
            Assert.NotNull(Ship.GetComponent<ShipIdentifier>());
            run.Do("frames 100\nscreen");
            // With the timer on, the HUD shows Time as 0 0 : 0 2 and Part as 0 0 / 0 1. In PickUp,
            // with the timer off, no Time images appear.
            Assert.Equal("Time 0 0 : 0 2 Part 0 0 / 0 1 Multiplier", Hud(run));

            Thruster[] thrusters = Ship.GetComponentsInChildren<Thruster>();
            // The W rocket was placed at (0, -1), below the cabin, so it is the thruster with
            // negative local y.
            Thruster w = thrusters.Single(t => t.transform.localPosition.y < 0);
            Thruster up = thrusters.Single(t => t != w);
            // Holding W fires only that rocket's particles and sound. Swapping to UpArrow moves
            // the emission to the other rocket.
            run.Do("hold W\nframes 2");
            Assert.True(w.Effect.emit);
            Assert.True(w.audio.isPlaying);
            Assert.False(up.Effect.emit);
            run.Do("release W\nhold UpArrow\nframes 2");
            Assert.False(w.Effect.emit);
            Assert.True(up.Effect.emit);

            // A beam module mounted on an object without a body sets up all the same and beams while its key is held.
            ShipModule beam = new ShipModuleBlueprint("Standard", "ToolTractorBeamPull", "t", Rotation45._0).CreateInGameModule(new GameObject("Crane").transform);
            // The module is built after the start on a plain object. Holding T for two frames
            // turns its tractor beam effect on.
            run.Do("frames 2\nhold T\nframes 2");
            Assert.True(beam.GetComponent<TractorBeam>().Effect.enabled);
            run.AssertNoErrors();
        }

        [Fact]
        public void MovingPropsKeepToTheirPaths() => Fresh.Run(typeof(LevelTests), nameof(MovingProps));

        static void MovingProps()
        {
            GameRun run = Play("Level2");
            // A piece moving left from x 10 to 0 at 5 a second, and back at 10 once it passes 0.
            MoveLeftConstant belt = new GameObject("Belt").AddComponent<MoveLeftConstant>();
            // At 5 a second, 50 frames bring the belt to x 5, so 50 frames are one second of game
            // time here.
            belt.transform.position = new Vector3(10, 0, 0);
            belt.Speed = 5;
            belt.startX = 10;
            // A sweeper hung 10 below an arm far from the origin swings about its own place.
            Transform arm = new GameObject("Arm").transform;
            arm.position = new Vector3(100, 50, 0);
            GameObject sweeper = new GameObject("Sweeper");
            sweeper.transform.parent = arm;
            // The rest place is the arm's (100, 50) plus (0, -10), i.e. (100, 40). The asserts
            // expect x within xStrength 3 of 100 and y unchanged.
            sweeper.transform.localPosition = new Vector3(0, -10, 0);
            sweeper.AddComponent<Rigidbody>().isKinematic = true;
            VR10BigAssSweeper swing = sweeper.AddComponent<VR10BigAssSweeper>();
            swing.xStrength = 3;
            swing.xSpeed = 2;
            run.Do("frames 50");
            Assert.Equal(5, belt.transform.position.x, 3);
            Assert.InRange(sweeper.transform.position.x, 97, 103);
            Assert.Equal(40, sweeper.transform.position.y, 3);
            // The belt passes 0 after 100 frames and is put back at startX 10. Ten more frames at
            // 5 a second move it 1 to the left, to about 9, and the range allows for the exact
            // frame on which it wraps.
            run.Do("frames 60");
            Assert.InRange(belt.transform.position.x, 8.5f, 9.5f);
            run.AssertNoErrors();
        }

        /// <summary>The ship the player chose: the cabin with a rocket bound to W below it and one bound to Up above it.</summary>
        static ShipBlueprint TwoRockets()
        {
            ShipBlueprint ship = ShipBlueprint.CreateFromScratch(new ShipModuleBlueprint("Standard", "Cabin"));
            // Rocket "w" sits below the cabin unturned, while "up" sits above it turned 180
            // degrees.
            ship.AddModule(new ShipModuleBlueprint("Standard", "RocketSmall", "w", Rotation45._0), new Point(0, -1));
            ship.AddModule(new ShipModuleBlueprint("Standard", "RocketSmall", "up", Rotation45._180), new Point(0, 1));
            return ship;
        }

        [Fact]
        public void PickupIsCountedSavedAndThenAGhost() => Share(nameof(PickUp), nameof(PickedUpBefore));

        static void PickUp()
        {
            GameRun run = Play("Level1");
            // Firing the Pickup's trigger with the ship makes the HUD count 1 of Level1's 3 parts
            // and removes the pickup.
            run.Do("frames 150\nsend Pickup OnTriggerEnter Ship\nframes 2\nscreen");
            Assert.Equal("Part 0 1 / 0 3 Multiplier", Hud(run));
            Assert.Null(GameObject.Find("Pickup"));
            // With the level's other two parts, the pod's Tutorial1 builds its prebuilt ship from them.
            string tutorial = run.Do("send PickupModuleL OnTriggerEnter Ship\nsend PickupModuleY OnTriggerEnter Ship\nsend RepairPod OnTriggerEnter Ship\nframes 2\nkey E\nframes 3\nscreen");
            Assert.Contains("is not symmetrical", tutorial);
            Assert.Contains("Button tip=\"~Next Step\"", tutorial);
            // The builder's current blueprint must contain a module named ModuleL, one of the
            // parts just collected.
            Assert.Contains("ModuleL", ((ShipBuilder)UnityEngine.Object.FindObjectOfType(typeof(ShipBuilder))).Controller.GetCurrentBlueprint().Cast<ShipBlueprint.ModuleBlueprint>().Select(m => m.Blueprint.Name));
            run.AssertNoErrors();
        }

        static void PickedUpBefore()
        {
            GameRun run = Play("Level1");
            // The profile that PickUp saved in the shared folder already lists the collected
            // module.
            Assert.True(Profiles.HasCollectedModule("Standard:ModuleI", 54));
            run.Do("frames 150\nscreen");
            // Collected parts count from the start, 3 of 3, and a ghost stands in place of the
            // pickup.
            Assert.Equal("Part 0 3 / 0 3 Multiplier", Hud(run));
            Assert.NotNull(GameObject.Find("PickupGhost(Clone)"));
            run.AssertNoErrors();
        }

        [Fact]
        public void RepairPodOpensTheBuilderAndSpawnsTheRebuiltShip() => Fresh.Run(typeof(LevelTests), nameof(RepairPod));

        static void RepairPod()
        {
            GameRun run = Play("Level2");
            // E outside the pod does nothing.
            run.Do("frames 150\nkey E\nframes 2");
            Assert.False(ShipBuilder.InBuildMode);
            GameObject old = Ship;
            RepairPod pod = (RepairPod)UnityEngine.Object.FindObjectOfType(typeof(RepairPod));
            // Entering the pod turns on its light and particles. E then enters build mode, which
            // shows an Exit button.
            run.Do("send RepairPod OnTriggerEnter Ship\nframes 2");
            Assert.True(pod.SpinningLight.enabled);
            Assert.True(pod.ParticleEffectEmitter.emit);
            string builder = run.Do("key E\nframes 3\nscreen");
            Assert.True(ShipBuilder.InBuildMode);
            Assert.Contains("Button \"Exit\"", builder);
            // Escape in build mode does not open the pause menu.
            run.Do("key Escape\nframes 2");
            Assert.False(PauseMenu.Paused);

            // Exit leaves build mode and replaces the ship. The old clone is destroyed, which
            // Unity's == reports as null. The new ship stands at the pod's spawn point raised by
            // its OffsetY, the camera follows it, and Escape pauses again.
            run.Do("click Exit\nframes 3");
            Assert.False(ShipBuilder.InBuildMode);
            Assert.True(old == null);
            ShipIdentifier ship = Ship.GetComponent<ShipIdentifier>();
            Assert.Equal(pod.SpawnPosition + new Vector3(0, ship.OffsetY, 0), Ship.transform.position);
            Assert.Same(Ship.transform, ship.FollowingCamera.target);
            Assert.True(Camera.main.enabled);
            run.Do("key Escape\nframes 2");
            Assert.True(PauseMenu.Paused);
            run.AssertNoErrors();
        }

        [Fact]
        public void ResetReturnsMovedObjectsAndTheShipToTheLastResetPoint() => Fresh.Run(typeof(LevelTests), nameof(Reset));

        static void Reset()
        {
            GameRun run = Play("Level2");
            run.Do("frames 150");
            GameObject pickup = GameObject.Find("Pickup");
            GameObject resetPoint = GameObject.Find("ResetPoint");
            // Touching the ResetPoint stores it. The pickup and the ship are then moved, and the
            // ship is given speed.
            run.Do("send ResetPoint OnTriggerEnter Ship\nframes 1");
            pickup.transform.position = new Vector3(99, 99, 0);
            Ship.transform.position = new Vector3(70, 5, 0);
            Ship.rigidbody.velocity = Vector3.one;
            // R puts the pickup back at its start (10, 0, 0) and the ship one unit plus OffsetY
            // above the reset point, at rest.
            run.Do("key R\nframes 2");
            Assert.Equal(new Vector3(10, 0, 0), pickup.transform.position);
            float offsetY = Ship.GetComponent<ShipIdentifier>().OffsetY;
            Assert.Equal(resetPoint.transform.position + new Vector3(0, 1 + offsetY, 0), Ship.transform.position);
            Assert.Equal(Vector3.zero, Ship.rigidbody.velocity);
            run.AssertNoErrors();
        }

        [Fact]
        public void ResetIsRefusedDuringTheStartEffectAndWhilePaused() => Fresh.Run(typeof(LevelTests), nameof(ResetRefused));

        static void ResetRefused()
        {
            GameRun run = Play("Level1");
            GameObject pickup = GameObject.Find("Pickup");
            // Frame 20 is inside the start effect, so R is ignored and the moved pickup stays at
            // (99, 99).
            run.Do("frames 20");
            pickup.transform.position = new Vector3(99, 99, 0);
            run.Do("key R\nframes 2");
            Assert.Equal(new Vector3(99, 99, 0), pickup.transform.position);
            // After the effect, R is ignored while paused too. Once unpaused, R resets the pickup.
            run.Do("frames 130\nkey Escape\nframes 2\nkey R\nframes 2");
            Assert.True(PauseMenu.Paused);
            Assert.Equal(new Vector3(99, 99, 0), pickup.transform.position);
            run.Do("key Escape\nframes 2\nkey R\nframes 2");
            Assert.Equal(new Vector3(10, 0, 0), pickup.transform.position);
            run.AssertNoErrors();
        }

        /// <summary>The pause menu's picture buttons carry no text: they are found by their place, top to bottom.</summary>
        static string Press(GameRun run, int row)
        {
            // GUI y grows downward, so ascending Rect.y gives rows from top to bottom. row must be
            // below the number of buttons drawn.
            GUIRecord[] buttons = GUIHost.LastFrame.Where(r => r.Kind == "Button").OrderBy(r => r.Rect.y).ToArray();
            Vector2 center = buttons[row].Center;
            return run.Do("click " + center.x + " " + center.y + "\nframes 2");
        }

        /// <summary>
        /// Row indices of the pause menu's buttons, top to bottom.
        /// </summary>
        const int Resume = 0, Restart = 1, Settings = 2, MainMenu = 3, Quit = 4;

        [Fact]
        public void PauseMenuResumesRestartsOpensTheSettingsAndLeaves()
        {
            Fresh.Run(typeof(LevelTests), nameof(PauseResumeRestartSettings));
            Fresh.Run(typeof(LevelTests), nameof(PauseMainMenuAndQuit));
        }

        static void PauseResumeRestartSettings()
        {
            GameRun run = Play("Level2");
            // Escape during the start effect does not pause. After the effect, pausing sets
            // timeScale to 0 and adds a blur to the main camera, and Resume undoes both.
            run.Do("frames 10\nkey Escape\nframes 2");
            Assert.False(PauseMenu.Paused);
            run.Do("frames 140\nkey Escape\nframes 2");
            Assert.True(PauseMenu.Paused);
            Assert.Equal(0.0f, Time.timeScale);
            Assert.NotNull(Camera.main.GetComponent<BlurEffect>());
            Press(run, Resume);
            Assert.False(PauseMenu.Paused);
            Assert.Equal(1.0f, Time.timeScale);

            run.Do("key Escape\nframes 2");
            // Restart asks first. Cancel keeps the level (no "level 3" load) and the game stays
            // paused.
            Press(run, Restart);
            Assert.Contains("Restart the level?", run.Do("screen"));
            Assert.DoesNotContain("level 3", run.Do("click Cancel\nframes 2"));
            Assert.True(PauseMenu.Paused);
            Press(run, Settings);
            Assert.Contains("Button \"Save\"", run.Do("screen"));
            run.Do("click Back\nframes 2");
            Press(run, Restart);
            // Ok reloads Level2, which is level 3, and unpauses with timeScale back at 1.
            Assert.Contains("level 3 Level2", run.Do("click Ok\nframes 2"));
            Assert.False(PauseMenu.Paused);
            Assert.Equal(1.0f, Time.timeScale);

            // The restart key restarts at once while paused.
            Assert.Contains("level 3 Level2", run.Do("frames 150\nkey Escape\nframes 2\nkey F5\nframes 2"));
            run.AssertNoErrors();
        }

        static void PauseMainMenuAndQuit()
        {
            GameRun run = Play("Level2");
            run.Do("frames 150\nkey Escape\nframes 2");
            Press(run, MainMenu);
            Assert.Contains("Back to the main menu?", run.Do("screen"));
            // Main menu goes through MenuLoader (level 16) to MainMenu (level 1).
            string menu = run.Do("click Ok\nframes 3");
            Assert.Contains("level 16 MenuLoader", menu);
            Assert.Contains("level 1 MainMenu", menu);

            // A second run in the same fresh copy, with a new data folder since no Share call is
            // active.
            run = Play("Level2");
            run.Do("frames 150\nkey Escape\nframes 2");
            Press(run, Quit);
            Assert.Contains("Quit the game?", run.Do("screen"));
            // Confirming Quit makes the player print "quit".
            Assert.Contains("quit", run.Do("click Ok\nframes 2"));
            run.AssertNoErrors();
        }

        [Fact]
        public void GoalSavesUnlocksAndShowsTheResults()
        {
            Fresh.Run(typeof(LevelTests), nameof(GoalThenNext));
            Fresh.Run(typeof(LevelTests), nameof(GoalThenReplay));
            Fresh.Run(typeof(LevelTests), nameof(GoalThenMenu));
        }

        static string Finish(GameRun run, int framesAfterStart = 10)
        {
            // Waits 150 frames for the start effect plus the given number, then touches the goal.
            // The 300 frames after it let the results scene load, and their output is returned.
            run.Do("frames " + (150 + framesAfterStart));
            return run.Do("send Goal OnTriggerEnter Ship\nframes 300");
        }

        static void GoalThenNext()
        {
            GameRun run = Play("Level1");
            // Level1 is campaign level 2, so finishing it marks 2 completed and unlocks 3.
            Assert.Contains("level 19 ResultsScreen", Finish(run));
            Assert.True(Profiles.IsCampainLevelCompleted(2));
            Assert.True(Profiles.IsLevelUnlocked(3));
            string results = run.Do("screen");
            Assert.Contains("Label \"Chapter 1 complete\"", results);
            // No parts and a time of 0:00.something, well inside the 1:00.00 gold limit, so both
            // medal toggles are on.
            Assert.Contains("Label \"0/3\\n0:00.", results);
            Assert.Contains("Toggle \"Gold medal\" (132, 498, 230, 30) on", results);
            Assert.Contains("Toggle \"Silver medal\" (132, 430, 230, 30) on", results);
            Assert.Contains("tip=\"~Gold medal under 1:00.00\" image=SmallGoldMedal", results);

            // The Use timer toggle stores the choice in the profile and shows the game timer.
            run.Do("click Use timer\nframes 2");
            Assert.True(Profiles.UseTimer());
            Assert.True(GameTimer.Visible);
            // Next passes through the chapter text; two Spaces finish the typing and then load
            // Level2 as level 3.
            Assert.Contains("level 18 LevelIntroText", run.Do("click Next\nframes 3"));
            Assert.Contains("Chapter 2", run.Do("screen"));
            Assert.Contains("level 3 Level2", run.Do("key Space\nframes 2\nkey Space\nframes 3"));
            run.AssertNoErrors();
        }

        static void GoalThenReplay()
        {
            GameRun run = Play("Level2");
            // 4000 frames after the start, the gold toggle line ends without " on" while silver
            // stays on.
            Finish(run, 4000);
            string results = run.Do("screen");
            Assert.Contains("Label \"Chapter 2 complete\"", results);
            Assert.Contains("Toggle \"Gold medal\" (132, 498, 230, 30)\n", results);
            Assert.Contains("Toggle \"Silver medal\" (132, 430, 230, 30) on", results);

            // Replay opens the ship selection: MenuCancel returns to the results, Accept replays the level.
            Assert.Contains("Window \"Ship selection\"", run.Do("click Replay\nframes 2\nscreen"));
            Assert.Contains("Button \"Next\"", run.Do("key Escape\nframes 2\nscreen"));
            run.Do("click Replay\nframes 2");
            Assert.Contains("level 18 LevelIntroText", run.Do("click Accept\nframes 3"));
            Assert.Contains("Chapter 2", run.Do("screen"));
            run.AssertNoErrors();
        }

        static void GoalThenMenu()
        {
            // German is set before the profile setup, so the results labels and the menu button
            // carry the "(de)" texts.
            GameRun run = Play("Level2", before: () => CurrentLanguage.ActiveLanguage = Language.German);
            Finish(run);
            Assert.Contains("Label \"Parts (de)\\nTime (de)\\n\"", run.Do("screen"));
            Assert.Contains("level 1 MainMenu", run.Do("click \"Menu (de)\"\nframes 2"));
            run.AssertNoErrors();
        }

        [Fact]
        public void TheGoalFiresOnce() => Fresh.Run(typeof(LevelTests), nameof(GoalOnce));

        static void GoalOnce()
        {
            GameRun run = Play("Level1");
            // The goal is touched twice, ten frames apart. Only one overlay is added and one
            // results screen loaded, and the best time saved after the first touch does not
            // change.
            run.Do("frames 160\nsend Goal OnTriggerEnter Ship\nframes 10\nsend Goal OnTriggerEnter Ship\nframes 10");
            Assert.Single(Camera.main.GetComponents(typeof(FullscreenOverlay)));
            TimeSpan time = Profiles.GetBestTimeCampain(2);
            string output = run.Do("frames 300");
            Assert.Single(output.Split('\n').Where(l => l.Contains("ResultsScreen")));
            Assert.Equal(time, Profiles.GetBestTimeCampain(2));
            run.AssertNoErrors();
        }

        [Fact]
        public void ABestTimeIsKeptOnlyWhenBeaten()
        {
            Fresh.Run(typeof(LevelTests), nameof(Slower));
            Fresh.Run(typeof(LevelTests), nameof(Faster));
        }

        /// <summary>Level1 finished that many frames after the start effect, with a best time of 1.5 s before.</summary>
        static void FinishIn(int frames, bool kept)
        {
            GameRun run = Play("Level1");
            TimeSpan before = TimeSpan.FromSeconds(1.5);
            // A best time of 1.5 s is stored for campaign level 2 before the run. The new time
            // replaces it only when lower.
            Profiles.CompletedCampainLevel(2, before);
            Finish(run, frames);
            TimeSpan time = GameTimer.ToTimeSpan();
            Assert.Equal(kept, time < before);
            Assert.Equal(kept ? time : before, Profiles.GetBestTimeCampain(2));
            run.AssertNoErrors();
        }

        /// <summary>
        /// 100 frames give a time over 1.5 s and 20 frames one under it, as the first assert in
        /// FinishIn checks.
        /// </summary>
        static void Slower() => FinishIn(100, false);
        static void Faster() => FinishIn(20, true);

        [Fact]
        public void TheLastGoalEndsTheCampaignAndTheDemoEndsAfterLevel4()
        {
            Fresh.Run(typeof(LevelTests), nameof(LastGoal));
            Fresh.Run(typeof(LevelTests), nameof(DemoEnd));
            Fresh.Run(typeof(LevelTests), nameof(FullEditionGoesOn));
        }

        static void LastGoal()
        {
            // Level14 is campaign level 15, the last one, and needs the full edition. Its goal
            // plays the end movie and returns to the main menu, unlocking nothing after it.
            GameRun run = Play("Level14", before: GameRun.FullEdition);
            Assert.Contains("level 23 LevelEndMovie\nlevel 1 MainMenu", Finish(run));
            Assert.True(Profiles.IsCampainLevelCompleted(15));
            Assert.False(Profiles.IsLevelUnlocked(16));
            run.AssertNoErrors();
        }

        static void DemoEnd()
        {
            // Without FullEdition the player runs as the demo, so finishing Level3 (campaign level
            // 4) plays the demo end movie.
            GameRun run = Play("Level3");
            Assert.Contains("level 24 DemoEndMovie", Finish(run));
            Assert.True(Profiles.IsCampainLevelCompleted(4));
            run.AssertNoErrors();
        }

        static void FullEditionGoesOn()
        {
            // With the full edition, the same level goes on to the results instead.
            GameRun run = Play("Level3", before: GameRun.FullEdition);
            Assert.Contains("level 19 ResultsScreen", Finish(run));
            Assert.Contains("Chapter 3 complete", run.Do("screen"));
            run.AssertNoErrors();
        }
    }
}

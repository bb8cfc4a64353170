using System;
using System.IO;
using System.Text;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The ship builder entered as the main menu's Ship-O-Matic enters it, on a small level of the tests' own
    /// that holds the Player's builder set-up, driven by clicks on its buttons and grid cells and by keys.
    /// </summary>
    public class BuilderTests
    {
        /// <summary>
        /// Set by the test level's set-up and by the builder's exit callback. built stays null
        /// until the builder hands a ship back, and Build relies on that.
        /// </summary>
        static ShipBuilder builder;
        static ShipBlueprint built;

        /// <summary>
        /// Starts the level and enters the builder as NewMainMenu does (Profiles.Initialize, then EnterBuilderMode with the
        /// current ship, here the default ship, and a callback that takes the ship and puts the parts back to the profile's);
        /// beforeEnter may select a profile or save ships first.
        /// </summary>
        static GameRun Enter(ShipParts parts = ShipParts.Unlimited, ITutorialScript tutorial = null, Action beforeEnter = null, bool editor = false)
        {
            // builder exists only once the level has run, so EnterBuilderMode must wait until
            // after "frames 1".
            GameRun run = new GameRun("BuilderTest", null, () =>
            {
                Engine.SetEditor(editor);
                Engine.RegisterLevel(90, "BuilderTest", () =>
                {
                    new GameObject("Widgets").AddComponent<EvtWidgetManagerComponent>();
                    builder = BuilderSetup.Create();
                });
            });
            run.Do("frames 1");
            // beforeEnter runs after Profiles.Initialize and before the builder opens, so a
            // profile it creates or a ship it saves is there when the builder lists parts and
            // ships.
            Profiles.Initialize();
            if (beforeEnter != null)
            {
                beforeEnter();
            }
            builder.EnterBuilderMode(ship =>
            {
                // as NewMainMenu.BuildingDone does
                built = ship;
                Profiles.ModuleTracker.Mode = ShipParts.Unlocked;
            }, null, tutorial, parts, builder.RenderBackgroundImage(Camera.mainCamera));
            // Screens and the grid are read only after frames have run, so every step below waits
            // a frame or two before it looks.
            run.Do("frames 2");
            return run;
        }

        /// <summary>A click on the centre of a grid cell: the cabin is at 10, 10, a cell is 32 pixels, y grows upwards.</summary>
        static string Cell(int x, int y)
        {
            // For example, Cell(10, 11) gives "click 512 352", one cell above the cabin, and
            // Cell(3, 3) gives "click 288 608". The trailing "frames 2" lets callers chain cells
            // and screens in one script.
            return "click " + (512 + (x - 10) * 32) + " " + (384 - (y - 10) * 32) + "\nframes 2\n";
        }

        /// <summary>The ship on the grid: each module's name, offset from the cabin and rotation.</summary>
        static string Ship(ShipBlueprint ship = null)
        {
            StringBuilder text = new StringBuilder();
            // With no ship given, it reads what is on the grid now rather than the ship handed
            // back.
            foreach (ShipBlueprint.ModuleBlueprint module in ship ?? builder.Controller.GetCurrentBlueprint())
            {
                // The pieces are joined with no separator, so a module reads as in Cabin, e.g.
                // "ModuleL(0, 1)_270". The asserts compare whole strings, so module order matters
                // too.
                text.Append(text.Length > 0 ? " " : string.Empty).Append(module.Blueprint.Name).Append(module.Offset).Append(module.Blueprint.Rotation);
            }
            return text.ToString();
        }

        static string ShipsFile(GameRun run)
        {
            string file = Path.Combine(run.Data, "UserCreatedContent", "Ships.data");
            // Before the first save there is no file, and the empty string lets the DoesNotContain
            // checks pass.
            return File.Exists(file) ? Encoding.ASCII.GetString(File.ReadAllBytes(file)) : string.Empty;
        }

        /// <summary>Saves a ship of the tutorial's modules (a ModuleL and a ModuleJ) under that name, as the save dialog does.</summary>
        static void SaveTutorialShip(string name)
        {
            ShipBlueprint ship = ShipBlueprint.LoadTutorialShip("Tutorial1");
            ship.Name = name;
            ShipBlueprint.SaveShip(ship);
        }

        /// <summary>
        /// Offsets are counted from the cabin's cell, so Cell(10, 11) shows up here as offset (0,
        /// 1).
        /// </summary>
        const string Cabin = "Cabin(0, 0)_0";

        [Fact]
        public void BuildPlaceRotateUndoRedo()
        {
            Fresh.Run(typeof(BuilderTests), nameof(Build));
        }

        static void Build()
        {
            GameRun run = Enter();
            Assert.Contains("Label \"DefaultShip\"", run.Do("screen"));
            Assert.Equal(Cabin, Ship());

            // A module button, then a cell above the cabin: the corner beam turns to snap its bottom to the cabin
            run.Do("click Corner beam\nframes 2\n" + Cell(10, 11));
            Assert.Equal(Cabin + " ModuleL(0, 1)_0", Ship());

            // Grab it, turn it the other way (Shift + right click) twice, put it back
            run.Do(Cell(10, 11) + "hold LeftShift\nkey Mouse1\nframes 2\nkey Mouse1\nframes 2\nrelease LeftShift\nframes 1\n" + Cell(10, 11));
            Assert.Equal(Cabin + " ModuleL(0, 1)_270", Ship());

            // One Ctrl+Z brings back rotation 0. The grab, both turns and the drop are undone as
            // one step.
            run.Do("hold LeftControl\nkey Z\nframes 2\nrelease LeftControl\nframes 1");
            Assert.Equal(Cabin + " ModuleL(0, 1)_0", Ship());
            run.Do("click Redo\nframes 2");
            Assert.Equal(Cabin + " ModuleL(0, 1)_270", Ship());

            // Leaving with a changed ship asks to save it; Cancel keeps building
            Assert.Contains("Do you want to save your ship?", run.Do("key Escape\nframes 2\nscreen"));
            Assert.DoesNotContain("Do you want to save your ship?", run.Do("key Escape\nframes 2\nscreen"));
            // Both Escapes kept the builder open, so no ship was handed back.
            Assert.Null(built);
            run.AssertNoErrors();
        }

        [Fact]
        public void SaveAsArrowAndOverwriteIt()
        {
            Fresh.Run(typeof(BuilderTests), nameof(Save));
            Fresh.Run(typeof(BuilderTests), nameof(SaveInTheEditor));
        }

        static void Save()
        {
            GameRun run = Enter();
            run.Do("click Corner beam\nframes 2\n" + Cell(10, 11));
            string shown = run.Do("click Save ship as\nframes 2\nscreen");
            Assert.Contains("Label \"Save your ship\"", shown);
            // OK is disabled before any name is typed.
            Assert.Contains("Button \"OK\" (452, 614, 140, 40) disabled", shown);
            // The asset option shows only in the editor; SaveInTheEditor checks the other side.
            Assert.DoesNotContain("Save or load the ship as an asset", shown);

            // The default ship is read-only
            shown = run.Do("click DefaultShip\nframes 2\nscreen");
            Assert.Contains("TextField \"DefaultShip\"", shown);
            Assert.Contains("Button \"OK\" (452, 614, 140, 40) disabled", shown);
            Assert.Contains("Button \"Delete\" (752, 614, 140, 40) disabled", shown);
            run.Do("click Cancel\nframes 2");

            run.Do("click Save ship as\nframes 2\ntype Arrow\nframes 1\nclick OK\nframes 2");
            Assert.Contains("Label \"Arrow\"", run.Do("screen"));
            Assert.Contains("Arrow", ShipsFile(run));
            Assert.Contains("ModuleL", ShipsFile(run));

            // A second save under the same name asks to overwrite
            run.Do("click Straight beam\nframes 2\n" + Cell(10, 9));
            shown = run.Do("click Save ship as\nframes 2\ntype Arrow\nframes 1\nclick OK\nframes 2\nscreen");
            Assert.Contains("Overwrite the ship 'Arrow'?", shown);
            // Until Return confirms the overwrite, the file still holds the ship saved first.
            Assert.DoesNotContain("ModuleI", ShipsFile(run));
            run.Do("key Return\nframes 2");
            Assert.Contains("ModuleI", ShipsFile(run));

            // Saved: Exit asks nothing and hands the ship back
            run.Do("click Exit\nframes 2");
            Assert.Equal("Arrow", built.Name);
            // ModuleI is listed before ModuleL although it was placed later, so this expected
            // order is not the order of placement.
            Assert.Equal(Cabin + " ModuleI(0, -1)_0 ModuleL(0, 1)_0", Ship(built));
            run.AssertNoErrors();
        }

        static void SaveInTheEditor()
        {
            GameRun run = Enter(editor: true);
            Assert.Contains("tip=\"~Save or load the ship as an asset\"", run.Do("click Save ship as\nframes 2\nscreen"));
        }

        [Fact]
        public void LoadAndDeleteAShip()
        {
            Fresh.Run(typeof(BuilderTests), nameof(LoadAndDelete));
        }

        static void LoadAndDelete()
        {
            // The ship is saved before entering, so the load list shows Arrow as well as
            // DefaultShip.
            GameRun run = Enter(beforeEnter: () => SaveTutorialShip("Arrow"));
            string shown = run.Do("click Load ship\nframes 2\nscreen");
            Assert.Contains("Label \"Load a ship\"", shown);
            Assert.Contains("Toggle \"DefaultShip\"", shown);
            Assert.Contains("Button \"OK\" (452, 614, 140, 40) disabled", shown);

            run.Do("click Arrow\nframes 2\nclick OK\nframes 2");
            Assert.Contains("Label \"Arrow\"", run.Do("screen"));
            Assert.Equal(Cabin + " ModuleL(1, 0)_180 ModuleJ(1, 1)_0", Ship());

            // Delete asks first; the default ship cannot be deleted
            Assert.Contains("Button \"Delete\" (752, 614, 140, 40) disabled", run.Do("click Load ship\nframes 2\nclick DefaultShip\nframes 2\nscreen"));
            Assert.Contains("Delete the ship 'Arrow'?", run.Do("click Arrow\nframes 2\nclick Delete\nframes 2\nscreen"));
            // The question alone deletes nothing; only Return removes the ship from the file.
            Assert.Contains("Arrow", ShipsFile(run));
            shown = run.Do("key Return\nframes 2\nscreen");
            Assert.DoesNotContain("Toggle \"Arrow\"", shown);
            Assert.DoesNotContain("Arrow", ShipsFile(run));
            Assert.DoesNotContain("Load a ship", run.Do("click Cancel\nframes 2\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void BindARocketToAKey()
        {
            Fresh.Run(typeof(BuilderTests), nameof(Bind));
        }

        static void Bind()
        {
            GameRun run = Enter();
            // A rocket below the cabin needs a key: the binding window asks for one
            string shown = run.Do("click Small rocket\nframes 2\n" + Cell(10, 9) + "screen");
            Assert.Contains("Press a key or a gamepad button", shown);
            Assert.Contains("Button \"Close\"", shown);

            // Nothing to remove, and no binding to keep: BindingRemove and BindingCancel leave the window open
            shown = run.Do("key Delete\nframes 2\nkey Escape\nframes 2\nscreen");
            Assert.Contains("Press a key or a gamepad button", shown);
            Assert.Contains("Label \"DefaultShip\"", shown);

            // Add binding, W: the primary. Its field, BindingRemove: W is gone, and BindingCancel is refused again
            run.Do("click Add binding\nframes 2\nkey W\nframes 3\nclick W\nframes 2\nkey Delete\nframes 2\nkey Escape\nframes 2");
            // Removing W left the rocket with no binding at all. That is why Escape was refused
            // again and the window stayed open.
            Assert.False(RocketBinding().HaveBinding);
            Assert.Contains("Press a key or a gamepad button", run.Do("screen"));

            // Add binding, K, then BindingCancel closes with K alone
            run.Do("click Add binding\nframes 2\nkey K\nframes 3\nkey Escape\nframes 2");
            KeyBinding binding = RocketBinding();
            // K is in the first slot and the second slot is empty: the W added earlier was not
            // kept.
            Assert.Equal(KeyCode.K, binding.GetKeyCode(0));
            Assert.False(binding.IsInitialized(1));

            // The window shows the binding, then fades out
            shown = run.Do("frames 2\nscreen");
            Assert.Contains("Button \"K\"", shown);
            Assert.DoesNotContain("Button \"Close\"", shown);
            // 60 frames are enough for the window to fade out completely.
            Assert.DoesNotContain("Key binding", run.Do("frames 60\nscreen"));
            Assert.Equal(Cabin + " RocketSmall(0, -1)_0", Ship());
            run.AssertNoErrors();
        }

        [Fact]
        public void TutorialsAndHelp()
        {
            Fresh.Run(typeof(BuilderTests), nameof(Tutorial1));
            Fresh.Run(typeof(BuilderTests), nameof(Tutorial3));
            Fresh.Run(typeof(BuilderTests), nameof(Help));
        }

        static void Tutorial1()
        {
            GameRun run = Enter(tutorial: BuilderSetup.Tutorial<Tutorial1>());
            Assert.Contains("is not symmetrical", run.Do("screen"));
            Assert.Equal(Cabin + " ModuleL(1, 0)_180 ModuleJ(1, 1)_0", Ship());

            // Take the Y beam (its button is highlighted), turn it twice, put it where the ship asks for it
            string shown = run.Do("click Next Step\nframes 2\nscreen");
            Assert.Contains("Take the Y beam", shown);
            Assert.Contains("Box (18, 316, 64, 64)", shown);
            Assert.Contains("Turn the Y beam", run.Do("click Y beam\nframes 2\nscreen"));
            Assert.Contains("drop it on the outline with", run.Do("key Mouse1\nframes 2\nkey Mouse1\nframes 2\nscreen"));
            // Cell(12, 12) is offset (2, 2), the place this step asks for.
            Assert.Contains("turns itself", run.Do(Cell(12, 12) + "screen"));
            Assert.Equal(Cabin + " ModuleL(1, 0)_180 ModuleJ(1, 1)_0 ModuleY(2, 2)_90", Ship());

            // A straight beam at its place, then on to the end, where Exit is highlighted
            Assert.Contains("Take the straight beam", run.Do("click Next Step\nframes 2\nscreen"));
            Assert.Contains("The beam snapped", run.Do("click Straight beam\nframes 2\n" + Cell(13, 12) + "screen"));
            Assert.Contains("click Undo", run.Do("click Next Step\nframes 2\nscreen"));
            shown = run.Do("click Next Step\nframes 2\nscreen");
            Assert.Contains("Your ship is ready", shown);
            Assert.Contains("Box (905, 10, 100, 40)", shown);
            Assert.DoesNotContain("Your ship is ready", run.Do("click Exit\nframes 2\nscreen"));
            Assert.Equal(Cabin + " ModuleL(1, 0)_180 ModuleJ(1, 1)_0 ModuleY(2, 2)_90 ModuleI(3, 2)_90", Ship(built));
            run.AssertNoErrors();
        }

        static void Tutorial3()
        {
            GameRun run = Enter(tutorial: BuilderSetup.Tutorial<Tutorial3>());
            Assert.Contains("medium rocket on this ship", run.Do("screen"));
            Assert.Equal(Cabin + " ModuleI(0, -1)_0", Ship());

            // The rocket below the beam, then a key for it
            Assert.Contains("Take the medium rocket", run.Do("click Next Step\nframes 2\nscreen"));
            // Cell(10, 8) is just below the straight beam at offset (0, -1).
            string shown = run.Do("click Rocket. Pushes while\nframes 2\n" + Cell(10, 8) + "screen");
            Assert.Contains("Press the key you want", shown);
            Assert.Contains("Press a key or a gamepad button", shown);
            Assert.Contains("pushes while you hold", run.Do("key Space\nframes 2\nscreen"));
            // Grid cells are indexed by absolute cell, not by offset from the cabin: [10, 8] is
            // offset (0, -2).
            Assert.Equal(KeyCode.Space, builder.Controller.Grid.cells[10, 8].Module.KeyBinding.GetKeyCode(0));
            Assert.Contains("to fly your ship", run.Do("click Next Step\nframes 2\nscreen"));

            // Done: the builder is free again
            shown = run.Do("click Next Step\nframes 2\nscreen");
            Assert.DoesNotContain("to fly your ship", shown);
            // The newline after the rectangle makes sure the button is not marked disabled.
            Assert.Contains("Button \"Save ship\" (95, 10, 80, 40)\n", shown);
            run.AssertNoErrors();
        }

        static void Help()
        {
            GameRun run = Enter();
            string shown = run.Do("click Help\nframes 2\nscreen");
            Assert.Contains("Button image=Help1", shown);
            // On the first picture, Previous is disabled.
            Assert.Contains("Button tip=\"~Previous\" (232, 559, 100, 30) disabled", shown);
            Assert.Contains("Button \"Undo\" (650, 10, 80, 40) disabled", shown);

            // Next twice: the last picture, Next disabled; Previous goes back (each click is followed by one on the
            // window's title, so that the mouse does not rest on a button with a timed tooltip)
            const string Away = "frames 1\nclick 400 165\nframes 2\n";
            shown = run.Do("click Next\n" + Away + "click Next\n" + Away + "screen");
            Assert.Contains("Button image=Help3", shown);
            Assert.Contains("Button tip=\"~Next\" (692, 559, 100, 30) disabled", shown);
            Assert.Contains("Button image=Help2", run.Do("click Previous\n" + Away + "screen"));

            // Closed at the last picture and opened again, it starts at the first and Next pages on
            shown = run.Do("click Next\n" + Away + "click Close\nframes 2\nscreen");
            Assert.DoesNotContain("Button image=Help", shown);
            // The newline after the rectangle makes sure Help is enabled again after the window
            // closes.
            Assert.Contains("Button \"Help\" (820, 10, 80, 40)\n", shown);
            Assert.Contains("Button image=Help2", run.Do("click Help\nframes 2\nclick Next\n" + Away + "screen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void SnappingUndoThePartsBudgetAndTutorialStepsKeepTheirRules()
        {
            Fresh.Run(typeof(BuilderTests), nameof(SnapAndUndo));
            Fresh.Run(typeof(BuilderTests), nameof(PartsBudget));
            Fresh.Run(typeof(BuilderTests), nameof(TutorialStepWaitsForItsAction));
            Fresh.Run(typeof(BuilderTests), nameof(TutorialRocketAtTheWrongPlace));
        }

        /// <summary>A module placed where it cannot snap is thrown away; undo is refused while a module is held.</summary>
        static void SnapAndUndo()
        {
            GameRun run = Enter();
            // Cell(3, 3) is far from the cabin, so the beam cannot snap there.
            run.Do("click Corner beam\nframes 2\n" + Cell(3, 3));
            Assert.False(builder.Controller.HasModulesSelected);
            Assert.Equal(Cabin, Ship());
            Assert.Contains("Button \"Undo\" (650, 10, 80, 40) disabled", run.Do("screen"));

            // A straight beam is still held when Ctrl+Z is pressed, so the undo must not take the
            // placed corner beam away.
            run.Do("click Corner beam\nframes 2\n" + Cell(10, 11) + "click Straight beam\nframes 2\nhold LeftControl\nkey Z\nframes 2\nrelease LeftControl\nframes 1");
            Assert.True(builder.Controller.HasModulesSelected);
            Assert.Equal(Cabin + " ModuleL(0, 1)_0", Ship());
            Assert.Contains("Button \"Undo\" (650, 10, 80, 40) disabled", run.Do("screen"));
            // The button only shows as disabled, but calling Undo directly throws with this
            // message.
            Exception refused = Assert.Throws<Exception>(() => builder.Controller.Undo());
            Assert.Equal("Can only undo when no modules are selected", refused.Message);

            // MenuCancel drops the held module; then undo works
            run.Do("key Escape\nframes 2\nhold LeftControl\nkey Z\nframes 2\nrelease LeftControl\nframes 1");
            Assert.False(builder.Controller.HasModulesSelected);
            Assert.Equal(Cabin, Ship());
            run.AssertNoErrors();
        }

        /// <summary>With the parts of a new profile (two bent beams, four small rockets) the builder counts them down, gives back
        /// one taken and dropped, and refuses more.</summary>
        static void PartsBudget()
        {
            GameRun run = Enter(ShipParts.Unlocked, beforeEnter: () =>
            {
                // The profile must exist before the builder opens, because its parts are the
                // budget counted below.
                Profiles.CreateProfile("Bob", true);
                SaveTutorialShip("Arrow");
            });
            string shown = run.Do("screen");
            Assert.Contains("Bent beam", shown);
            Assert.DoesNotContain("Corner beam", shown);
            // These are the counts of the new profile's two bent beams and four small rockets.
            Assert.Contains("Label \"2\"", shown);
            Assert.Contains("Label \"4\"", shown);

            // One placed, one taken and dropped (MenuCancel); moving the placed one keeps the dropped one available
            run.Do("click Bent beam\nframes 2\n" + Cell(10, 11) + "click Bent beam\nframes 2\nkey Escape\nframes 2\n" + Cell(10, 11) + Cell(10, 11));
            Assert.Contains("Label \"1\"", run.Do("screen"));
            run.Do("click Bent beam\nframes 2\n" + Cell(9, 10));
            // Cell(9, 10) is offset (-1, 0), left of the cabin.
            Assert.Equal(Cabin + " ModuleJ(-1, 0)_315 ModuleJ(0, 1)_0", Ship());
            Assert.Contains("Label \"0\"", run.Do("screen"));
            // With none left, the button selects nothing.
            run.Do("click Bent beam\nframes 2");
            Assert.False(builder.Controller.HasModulesSelected);

            // The saved ship needs a corner beam the profile lacks: it cannot be loaded
            ShipBlueprint arrow = ShipBlueprint.LoadShips().Find(ship => ship.Name == "Arrow");
            // The budget check on the ship alone agrees with the disabled OK below.
            Assert.False(Profiles.ModuleTracker.CanAfford(arrow));
            Assert.Contains("Button \"OK\" (452, 614, 140, 40) disabled", run.Do("click Load ship\nframes 2\nclick Arrow\nframes 2\nscreen"));
            Assert.Equal("Can't afford the specified ship", Assert.Throws<ArgumentException>(() => Profiles.ModuleTracker.Reset(arrow)).Message);
            run.AssertNoErrors();
        }

        /// <summary>Tutorial 1 goes on only when the player does what the step asks.</summary>
        static void TutorialStepWaitsForItsAction()
        {
            GameRun run = Enter(tutorial: BuilderSetup.Tutorial<Tutorial1>());
            // Before Next Step, taking a module is put back at once.
            Assert.Contains("is not symmetrical", run.Do("click Y beam\nframes 2\nscreen"));
            Assert.False(builder.Controller.HasModulesSelected);

            // Step 2a asks for the Y beam: another module is put back
            run.Do("click Next Step\nframes 2\nclick Straight beam\nframes 2");
            Assert.Contains("Take the Y beam", run.Do("screen"));
            Assert.False(builder.Controller.HasModulesSelected);

            // Step 2c asks for the turned Y beam at its place: put elsewhere, it is undone and the tutorial goes back to 2a
            run.Do("click Y beam\nframes 2\nkey Mouse1\nframes 2\nkey Mouse1\nframes 2");
            Assert.Contains("drop it on the outline with", run.Do("screen"));
            // Cell(9, 10) is not the outline's place, so the beam is undone and the tutorial goes
            // back.
            run.Do(Cell(9, 10));
            Assert.Contains("Take the Y beam", run.Do("screen"));
            Assert.Equal(Cabin + " ModuleL(1, 0)_180 ModuleJ(1, 1)_0", Ship());
            run.AssertNoErrors();
        }

        /// <summary>Tutorial 3 undoes a rocket put elsewhere than it asks, before the rocket can want a key.</summary>
        static void TutorialRocketAtTheWrongPlace()
        {
            GameRun run = Enter(tutorial: BuilderSetup.Tutorial<Tutorial3>());
            // The extra frames give the tutorial time to undo the rocket before the screen is
            // read.
            string shown = run.Do("click Next Step\nframes 2\nclick Rocket. Pushes while\nframes 2\n" + Cell(9, 10) + "frames 2\nscreen");
            Assert.Contains("Take the medium rocket", shown);
            Assert.DoesNotContain("Press a key or a gamepad button", shown);
            Assert.Equal(Cabin + " ModuleI(0, -1)_0", Ship());
            run.AssertNoErrors();
        }

        static KeyBinding RocketBinding()
        {
            // Cell [10, 9] is where Bind put the rocket, offset (0, -1). This helper is meant only
            // for that test.
            ShipModuleSB rocket = builder.Controller.Grid.cells[10, 9].Module;
            return rocket.KeyBinding;
        }
    }
}

using System;
using System.IO;
using System.Text;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J17-J21: the ship builder entered as the main menu's Ship-O-Matic enters it, on a small level of the tests' own
    /// that holds the Player's builder set-up, driven by clicks on its buttons and grid cells and by keys.
    /// </summary>
    public class BuilderTests
    {
        static ShipBuilder builder;
        static ShipBlueprint built;

        /// <summary>
        /// Starts the level and enters the builder as NewMainMenu does (Profiles.Initialize, then EnterBuilderMode with the
        /// current ship, here the default ship); beforeEnter may select a profile or save ships first.
        /// </summary>
        static GameRun Enter(ShipParts parts = ShipParts.Unlimited, ITutorialScript tutorial = null, Action beforeEnter = null, bool editor = false)
        {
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
            Profiles.Initialize();
            if (beforeEnter != null)
            {
                beforeEnter();
            }
            builder.EnterBuilderMode(ship => built = ship, null, tutorial, parts, builder.RenderBackgroundImage(Camera.mainCamera));
            run.Do("frames 2");
            return run;
        }

        /// <summary>A click on the centre of a grid cell: the cabin is at 10, 10, a cell is 32 pixels, y grows upwards.</summary>
        static string Cell(int x, int y)
        {
            return "click " + (512 + (x - 10) * 32) + " " + (384 - (y - 10) * 32) + "\nframes 2\n";
        }

        /// <summary>The ship on the grid: each module's name, offset from the cabin and rotation.</summary>
        static string Ship(ShipBlueprint ship = null)
        {
            StringBuilder text = new StringBuilder();
            foreach (ShipBlueprint.ModuleBlueprint module in ship ?? builder.Controller.GetCurrentBlueprint())
            {
                text.Append(text.Length > 0 ? " " : string.Empty).Append(module.Blueprint.Name).Append(module.Offset).Append(module.Blueprint.Rotation);
            }
            return text.ToString();
        }

        static string ShipsFile(GameRun run)
        {
            string file = Path.Combine(run.Data, "UserCreatedContent", "Ships.data");
            return File.Exists(file) ? Encoding.ASCII.GetString(File.ReadAllBytes(file)) : string.Empty;
        }

        /// <summary>Saves a ship of the tutorial's modules (a ModuleL and a ModuleJ) under that name, as the save dialog does.</summary>
        static void SaveTutorialShip(string name)
        {
            ShipBlueprint ship = ShipBlueprint.LoadTutorialShip("Tutorial1");
            ship.Name = name;
            ShipBlueprint.SaveShip(ship);
        }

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

            run.Do("hold LeftControl\nkey Z\nframes 2\nrelease LeftControl\nframes 1");
            Assert.Equal(Cabin + " ModuleL(0, 1)_0", Ship());
            run.Do("click Redo\nframes 2");
            Assert.Equal(Cabin + " ModuleL(0, 1)_270", Ship());

            // Leaving with a changed ship asks to save it; Cancel keeps building
            Assert.Contains("Do you want to save your ship?", run.Do("key Escape\nframes 2\nscreen"));
            Assert.DoesNotContain("Do you want to save your ship?", run.Do("key Escape\nframes 2\nscreen"));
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
            Assert.Contains("Button \"OK\" (452, 614, 140, 40) disabled", shown);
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
            Assert.DoesNotContain("ModuleI", ShipsFile(run));
            run.Do("key Return\nframes 2");
            Assert.Contains("ModuleI", ShipsFile(run));

            // Saved: Exit asks nothing and hands the ship back
            run.Do("click Exit\nframes 2");
            Assert.Equal("Arrow", built.Name);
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
            Assert.False(RocketBinding().HaveBinding);
            Assert.Contains("Press a key or a gamepad button", run.Do("screen"));

            // Add binding, K, then BindingCancel closes with K alone
            run.Do("click Add binding\nframes 2\nkey K\nframes 3\nkey Escape\nframes 2");
            KeyBinding binding = RocketBinding();
            Assert.Equal(KeyCode.K, binding.GetKeyCode(0));
            Assert.False(binding.IsInitialized(1));

            // The window shows the binding, then fades out
            shown = run.Do("frames 2\nscreen");
            Assert.Contains("Button \"K\"", shown);
            Assert.DoesNotContain("Button \"Close\"", shown);
            Assert.DoesNotContain("Key binding", run.Do("frames 60\nscreen"));
            Assert.Equal(Cabin + " RocketSmall(0, -1)_0", Ship());
            run.AssertNoErrors();
        }

        static KeyBinding RocketBinding()
        {
            ShipModuleSB rocket = builder.Controller.Grid.cells[10, 9].Module;
            return rocket.KeyBinding;
        }
    }
}

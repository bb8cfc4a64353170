using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J17-J21: the ship builder, entered as the main menu's Ship-O-Matic does, driven by clicks and keys.</summary>
    public class BuilderTests
    {
        /// <summary>A plain level with the ship builder set-up, as the main menu and the levels with repair pods hold it.</summary>
        const string Level = "BuilderTest";

        static ShipBuilder builder;
        static ShipBlueprint built;

        /// <summary>Starts the level and enters the builder with the default ship, as NewMainMenu.EnterShipBuilder does.</summary>
        static GameRun Enter(ShipParts parts = ShipParts.Unlimited, ITutorialScript tutorial = null, Action beforeStart = null)
        {
            GameRun run = new GameRun(Level, null, () =>
            {
                Engine.RegisterLevel(90, Level, () =>
                {
                    new GameObject("Widgets").AddComponent<EvtWidgetManagerComponent>();
                    builder = BuilderSetup.Create();
                });
                if (beforeStart != null)
                {
                    beforeStart();
                }
            });
            run.Do("frames 1");
            Profiles.Initialize();
            builder.EnterBuilderMode(ship => built = ship, null, tutorial, parts, builder.RenderBackgroundImage(Camera.mainCamera));
            return run;
        }

        /// <summary>The screen point of the centre of a grid cell (the cabin is at 10, 10; a cell is 32 pixels).</summary>
        static string Cell(int x, int y)
        {
            return "click " + (512 + (x - 10) * 32) + " " + (384 - (y - 10) * 32);
        }

        static ShipBuilderController Controller
        {
            get { return builder.Controller; }
        }

        [Fact]
        public void Scratch()
        {
            Fresh.Run(typeof(BuilderTests), nameof(Scratch_));
        }

        static void Scratch_()
        {
            GameRun run = Enter();
            Console.Error.WriteLine(run.Do("frames 2\nscreen"));
            foreach (Exception e in Engine.Exceptions) Console.Error.WriteLine(e);
        }
    }
}

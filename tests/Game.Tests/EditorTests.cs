/*
 * Drives the level editor scene "Ed" with scripted clicks and keys, then reads the placed entities
 * back from the WorldEd object as "prefab position" strings. PlaceThree and Three pair a fixed
 * click script with the entities it should yield; both the placing test and the save test use
 * them. Each body gets its own fresh game and its own new data folder, so a level saved in one
 * body is never seen by another.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level editor ("Ed") and its level files (playing them: VRTests).</summary>
    public class EditorTests
    {
        /// <summary>CubeSmall (the first pick) at world (12, 12), Cube1x1 at (0, 0), Goal at (48, -68) snapped to (48, -66).</summary>
        const string PlaceThree = "frames 5\nclick 524 420\nframes 2\nkey Alpha2\nclick 512 432\nframes 2\nkey Alpha4\nclick 560 500\nframes 2";
        /// <summary>
        /// Vector3 prints with one decimal, the form that Entities produces.
        /// </summary>
        static readonly string[] Three = { "CubeSmall (12.0, 12.0, 0.0)", "Cube1x1 (0.0, 0.0, 0.0)", "Goal (48.0, -66.0, 0.0)" };

        [Fact]
        public void EditorPlacesPickedPrefabsSnappedClearsAndExits() => Fresh.Run(typeof(EditorTests), nameof(Editor_));

        [Fact]
        public void LevelSavedLoadsBackAndOtherFilesAreRefused()
        {
            Fresh.Run(typeof(EditorTests), nameof(SaveLoad_));
            Fresh.Run(typeof(EditorTests), nameof(NotALevelFile_));
        }

        static void Editor_()
        {
            GameRun run = new GameRun("Ed", null, () => { Profiles.Initialize(); Profiles.CreateProfile("Ann", true); });
            // After placing, the click at (600, 20) and two more frames must leave the three
            // entities as placed.
            run.Do(PlaceThree + "\nclick 600 20\nframes 2");
            Assert.Equal(Three, Entities());
            // C removes every entity, and the clones behind them are gone from the scene as well.
            run.Do("key C\nframes 2");
            Assert.Empty(Entities());
            Assert.Null(Engine.FindAny("CubeSmall(Clone)"));
            // Exit loads level 1, MainMenu, and the menu opens in its VR state.
            Assert.Contains("level 1 MainMenu", run.Do("click Exit\nframes 2"));
            Assert.Equal(NewMainMenu.MenuState.VR, ((NewMainMenu)UnityEngine.Object.FindObjectOfType(typeof(NewMainMenu))).CurrentState);
            run.AssertNoErrors();
        }

        static void SaveLoad_()
        {
            GameRun run = Editor();
            // S opens the save prompt, "mine" is typed, and Save writes Levels/mine.BobEd under
            // the run's data folder.
            SaveThree(run);
            Assert.True(File.Exists(Path.Combine(run.Data, "Levels", "mine.BobEd")));
            run.Do("key C\nframes 2");
            // After clearing, O lists the saved levels as toggles. Picking "mine" and loading
            // restores the three entities and the display name.
            Assert.Contains("Toggle \"mine\"", run.Do("key O\nframes 2\nscreen"));
            run.Do("click mine\nframes 2\nclick Load\nframes 2");
            Assert.Equal(Three, Entities());
            Assert.Equal("mine", World().MetaData.DisplayName);
            run.AssertNoErrors();
        }

        static void NotALevelFile_()
        {
            GameRun run = Editor();
            Directory.CreateDirectory(Path.Combine(run.Data, "Levels"));
            // A file with the level extension whose content is just two BinaryWriter strings.
            using (BinaryWriter notes = new BinaryWriter(File.Create(Path.Combine(run.Data, "Levels", "notes.BobEd"))))
            {
                notes.Write("Notes");
                notes.Write("not a level");
            }
            run.Do("frames 5\nkey O\nframes 2\nclick notes\nframes 2\nclick Load\nframes 2");
            // Loading it raises exactly one exception, NOT_ED_FILE, and places nothing.
            Assert.Equal("NOT_ED_FILE", Assert.Single(Engine.Exceptions).Message);
            Assert.Empty(Entities());
        }

        static GameRun Editor()
        {
            return new GameRun("Ed");
        }

        static void SaveThree(GameRun run)
        {
            run.Do(PlaceThree + "\nkey S\nframes 2\ntype mine\nframes 2\nclick Save\nframes 2");
        }

        static WorldEd World()
        {
            return (WorldEd)UnityEngine.Object.FindObjectOfType(typeof(WorldEd));
        }

        static string[] Entities()
        {
            // Enumerates WorldEd's entities in order, each as its prefab name and world position.
            return World().Select(e => e.PrefabName + " " + e.transform.position).ToArray();
        }
    }
}

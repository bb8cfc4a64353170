/*
 * Exercises the developer tools through the player harness. Each [Fact] hands a private static
 * body to Fresh.Run, so every body runs against newly loaded game assemblies with fresh statics.
 * Scene bodies register a level of their own, whose setup builds the objects under test before the
 * player starts it. They then drive frames and input through GameRun.Do and read what the player
 * printed. Editor-side bodies instead call the tool APIs directly inside InFolder, which points
 * the process working directory at a new, empty data folder and puts it back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The developer tools, each in a small scene of the test's own or called as the editor calls it.</summary>
    public class DevToolTests
    {
        /// <summary>
        /// Each body runs in its own collectible load context, so statics that one body leaves
        /// behind cannot reach another.
        /// </summary>
        [Fact] public void PauseKeyAndToggleBreakCoroutinesAndTheSplineRunsThroughItsPoints() => Fresh.Run(typeof(DevToolTests), nameof(Debugger_));
        [Fact] public void ProfileEditorApiWorksInEditModeOnly() => Fresh.Run(typeof(DevToolTests), nameof(ProfileEditor_));
        [Fact] public void SpecialShipIsExportedAndImportedAsAnAsset() => Fresh.Run(typeof(DevToolTests), nameof(SpecialShip_));
        [Fact] public void AudioLoaderLoadsLocalSoundFiles() => Fresh.Run(typeof(DevToolTests), nameof(Sounds_));
        [Fact] public void FileLoggerWritesTestLog() => Fresh.Run(typeof(DevToolTests), nameof(FileLog_));

        /// <summary>The Player started on a level of the test's own.</summary>
        static GameRun Scene(System.Action setup, string data = null)
        {
            // The level is registered from the beforeStart hook, before Player.Start asks for
            // "DevTools". A null data gives the run a new data folder of its own.
            return new GameRun("DevTools", data, () => Engine.RegisterLevel(100, "DevTools", setup));
        }

        /// <summary>Runs the body in a fresh working directory (the editor's project folder).</summary>
        static void InFolder(System.Action<string> body)
        {
            // The working directory is process-wide and Fresh does not reset it. It is saved here
            // and restored in finally, even when an assertion inside body throws.
            string previous = Directory.GetCurrentDirectory();
            string folder = GameRun.NewDataFolder();
            Directory.SetCurrentDirectory(folder);
            try
            {
                body(folder);
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
        }

        static void Debugger_()
        {
            // Filled in by the setup callback and read only after frames have run.
            LineRenderer lines = null;
            GameRun run = Scene(() =>
            {
                new GameObject("ScriptDebugger").AddComponent<ScriptDebugger>();
                new GameObject("Debugable").AddComponent<Debugable>();
                GameObject go = new GameObject("Spline");
                lines = go.AddComponent<LineRenderer>();
                // Three markers make two spline segments. The asserts below expect four drawn
                // points per segment, eight in all.
                go.AddComponent<Spline>().Positions = new[] { Marker(0, 0), Marker(1, 1), Marker(2, 0) };
            });
            // Counts the work-step log lines seen so far. A rising count means the coroutines
            // advance; a flat one means they are held.
            Func<int> steps = () => Engine.Log.Count(line => line == "Log: Work step");
            // Two frames must already give more than one step, so the stepping runs before any
            // pause.
            run.Do("frames 2");
            Assert.True(steps() > 1);
            // The pause key stops the steps. The count is taken one frame later, and five more
            // frames must leave it unchanged while the screen shows the "Break all" toggle on.
            run.Do("key Pause\nframes 1");
            int stopped = steps();
            Assert.Matches("Toggle \"Break all\" .* on", run.Do("frames 5\nscreen"));
            Assert.Equal(stopped, steps());
            // Clicking the toggle releases the break, so the steps resume and the count rises past
            // the paused value.
            run.Do("click Break all\nframes 2");
            Assert.True(steps() > stopped);

            // The points handed to the renderer are read from its non-public positions field, the
            // test's only view of them.
            Vector3[] drawn = (Vector3[])typeof(LineRenderer).GetField("positions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lines);
            // Segment ends land on the markers: indices 0 and 3 end the first segment and 4 and 7
            // the second, so the middle marker (1, 1) appears twice.
            Assert.Equal(8, drawn.Length);
            Assert.Equal(new Vector3(0, 0, 0), drawn[0]);
            Assert.Equal(new Vector3(1, 1, 0), drawn[3]);
            Assert.Equal(new Vector3(1, 1, 0), drawn[4]);
            Assert.Equal(new Vector3(2, 0, 0), drawn[7]);
            // The first inner point sits at x 1/3 and y 11/27. The markers mirror each other about
            // x = 1, so index 6 is expected at 2 - x with the same y.
            Assert.Equal(1.0f / 3.0f, drawn[1].x, 4);
            Assert.Equal(11.0f / 27.0f, drawn[1].y, 4);
            Assert.Equal(2.0f - drawn[1].x, drawn[6].x, 4);
            Assert.Equal(drawn[1].y, drawn[6].y, 4);
            run.AssertNoErrors();
        }

        static Transform Marker(float x, float y)
        {
            GameObject go = new GameObject("Point");
            go.transform.position = new Vector3(x, y, 0);
            return go.transform;
        }

        static void ProfileEditor_()
        {
            // The profile file is expected under data/Profiles in the fresh working folder, where
            // the byte snapshot below reads it.
            InFolder(folder =>
            {
                string file = Path.Combine(folder, "data", "Profiles", "DemoProfiles.data");
                Profiles.EditorInitialize();
                Profiles.EditorCreateProfile("Anna");
                PlayerProfile bob = Profiles.EditorCreateProfile("Bob");
                // Names clash regardless of case ("anna" after "Anna"). An empty name or a
                // 26-character name is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => Profiles.EditorCreateProfile("anna"));
                Assert.Throws<ArgumentException>(() => Profiles.EditorCreateProfile(""));
                Assert.Throws<ArgumentException>(() => Profiles.EditorCreateProfile(new string('x', 26)));
                Assert.Throws<ArgumentNullException>(() => Profiles.EditorChangeDefaultProfile(null));
                Profiles.EditorChangeDefaultProfile(bob);
                // Cleanup followed by Initialize reloads from disk, proving that both profiles and
                // the default choice were saved.
                Profiles.EditorCleanup();
                Profiles.EditorInitialize();
                Assert.Equal(new[] { "Anna", "Bob" }, Profiles.PlayerProfiles.Select(p => p.Name));
                Assert.Equal("Bob", Profiles.SelectedProfile.Name);
                // Anna, Bob and P2 to P19 make 20 profiles, so the 21st create throws
                // InvalidOperationException.
                for (int i = 2; i < 20; i++)
                {
                    Profiles.EditorCreateProfile("P" + i);
                }
                Assert.Throws<InvalidOperationException>(() => Profiles.EditorCreateProfile("Full"));
                // After clearing and reloading nothing remains, not even a selected profile.
                Profiles.EditorClearProfiles();
                Profiles.EditorCleanup();
                Profiles.EditorInitialize();
                Assert.Empty(Profiles.PlayerProfiles);
                Assert.Null(Profiles.SelectedProfile);

                // Snapshot of the saved file, compared at the end to show the refused calls wrote
                // nothing.
                byte[] saved = File.ReadAllBytes(file);
                // Once a GamePlayer exists, every Editor call throws InvalidOperationException,
                // including Initialize and Cleanup.
                new GamePlayer(Path.Combine(folder, "data"), TextWriter.Null);
                Assert.Throws<InvalidOperationException>(() => Profiles.EditorInitialize());
                Assert.Throws<InvalidOperationException>(() => Profiles.EditorCreateProfile("Cid"));
                Assert.Throws<InvalidOperationException>(() => Profiles.EditorChangeDefaultProfile(bob));
                Assert.Throws<InvalidOperationException>(() => Profiles.EditorClearProfiles());
                Assert.Throws<InvalidOperationException>(() => Profiles.EditorCleanup());
                Assert.Equal(saved, File.ReadAllBytes(file));
            });
        }

        static void SpecialShip_()
        {
            InFolder(folder =>
            {
                // A small cabin plus a small rocket at grid (1, 0), turned 90 degrees, with key
                // string "space".
                ShipBlueprint ship = ShipBlueprint.CreateFromScratch(new ShipModuleBlueprint("Standard", "CabinSmall"));
                ship.AddModule(new ShipModuleBlueprint("Standard", "RocketSmall", "space", Rotation45._90), new Point(1, 0));
                ship.Name = "Sweeper";
                string file = Path.Combine(folder, "SpecialShips", "Sweeper.ship");
                // The test creates the SpecialShips directory before saving into it.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                ship.SaveToFile(file);

                string asset = "Assets\\MIFO\\Content\\VRMissions\\Ships\\Sweeper.asset";
                // The resource factory wraps the saved bytes in a ShipAsset. LoadVRShip therefore
                // reads exactly what SaveToFile wrote, under the path later passed to
                // Resources.LoadAssetAtPath.
                Engine.RegisterResource(asset, () =>
                {
                    ShipAsset data = ScriptableObject.CreateInstance<ShipAsset>();
                    data.ShipData = File.ReadAllBytes(file);
                    return data;
                });
                ShipBlueprint loaded = ShipBlueprint.LoadVRShip(Resources.LoadAssetAtPath(asset, typeof(ShipAsset)) as ShipAsset);
                Assert.Equal("Sweeper", loaded.Name);
                Assert.True(ShipBlueprint.IsSameShip(ship, loaded));
                // An unregistered path gives no asset, and the null that reaches LoadVRShip is
                // refused with ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => ShipBlueprint.LoadVRShip(Resources.LoadAssetAtPath("Assets\\Missing.asset", typeof(ShipAsset)) as ShipAsset));
            });
        }

        static void Sounds_()
        {
            InFolder(folder =>
            {
                File.WriteAllBytes(Path.Combine(folder, "Beep.wav"), new byte[44]);
                Directory.CreateDirectory(Path.Combine(folder, "Sounds"));
                File.WriteAllBytes(Path.Combine(folder, "Sounds", "Hum.wav"), new byte[44]);
                // The working folder doubles as the run's data folder, so the bare name resolves
                // against the files written above.
                GameRun run = Scene(() =>
                {
                    AudioLoader beep = new GameObject("Beep").AddComponent<AudioLoader>();
                    beep.url = "file://" + Path.Combine(folder, "Beep.wav");
                    beep.Loop = true;
                    AudioLoader hum = new GameObject("Hum").AddComponent<AudioLoader>();
                    hum.url = "Hum.wav";
                    hum.PlayOnAwake = false;
                }, folder);
                // One frame is enough for both loaders to have their clips.
                run.Do("frames 1");
                // A file:// URL is taken as it is, a plain name is looked up in Sounds/; it plays at once unless PlayOnAwake is off.
                AudioSource beep = GameObject.Find("Beep").GetComponent<AudioLoader>().Audio;
                AudioSource humming = GameObject.Find("Hum").GetComponent<AudioLoader>().Audio;
                Assert.NotNull(beep.clip);
                // The Loop set on the component carries over to the AudioSource, and the clip is
                // already playing.
                Assert.True(beep.isPlaying && beep.loop);
                Assert.NotNull(humming.clip);
                // Hum has its clip but stays silent because PlayOnAwake is off.
                Assert.False(humming.isPlaying);
                run.AssertNoErrors();
            });
        }

        static void FileLog_()
        {
            InFolder(folder =>
            {
                // Each call appends its text and "\n" to TestLog.txt in the working directory. The
                // folder starts empty, so the file holds exactly these two lines in call order.
                FileLogger.Log("first");
                FileLogger.Log("second");
                Assert.Equal("first\nsecond\n", File.ReadAllText(Path.Combine(folder, "TestLog.txt")));
            });
        }
    }
}

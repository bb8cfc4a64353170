/*
 * Drives the profile create and manage dialogs through a scripted game run and checks both what
 * they show and what lands in the saved profiles file. Each test hands one or more static
 * scenarios to Fresh.Run. Scenarios of one test that must share disk state use the same data
 * folder, so a later run finds the files an earlier one left. Dialogs.Start registers a small
 * level whose setup builds the widget manager and loads the menu sounds. The scenario then opens a
 * dialog, feeds keys, clicks and frame counts through GameRun.Do, and reads the outcome back
 * through Profiles or by parsing the file with Dialogs.Saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The create dialog's refusals, the manage profiles dialog, older profile files: through the profile dialogs,
    /// opened as the main menu opens them, and Profiles.
    /// </summary>
    public class ProfileTests
    {
        [Fact]
        public void CreateDialogKeepsBlankAndLongNamesOutAndShowsWhyProfilesRefusesAName()
        {
            // The blank, long and duplicate names share one run; the full-slots case needs twenty
            // profiles of its own, so it gets a separate run.
            Fresh.Run(typeof(ProfileTests), nameof(BlankLongDuplicate));
            Fresh.Run(typeof(ProfileTests), nameof(TwentyFirst));
        }

        static void BlankLongDuplicate()
        {
            // Every scenario calls Start before it touches Profiles, since the setup registered
            // there brings up the widget manager.
            GameRun run = Dialogs.Start();
            // An existing selected profile gives the duplicate check later something to hit.
            Profiles.CreateProfile("Bob", true);
            // Passing true lets Escape cancel; ShowCreate also resets Created to null, so a
            // callback that never ran can be told apart from a cancel.
            Dialogs.ShowCreate(true);
            // Return is pressed once on the empty field and once on three spaces, and the create
            // button still shows as disabled, so whitespace counts as blank; the screen dump is
            // matched on the button's tip, position and disabled flag.
            Assert.Contains("Button tip=\"~Type a name for the profile\" (332, 424, 170, 40) disabled", run.Do("frames 2\nkey Return\nframes 1\ntype \"   \"\nframes 1\nkey Return\nframes 1\nscreen"));
            // Null means the result callback never ran: neither Return created a profile.
            Assert.Null(Dialogs.Created);
            run.Do("key Escape\nframes 1");
            // With cancel allowed, Escape calls back with false, which is what separates it from
            // the null above.
            Assert.False(Dialogs.Created);

            // The name field takes 25 characters (Profiles.MaxProfileNameLength), what Profiles allows.
            Dialogs.ShowCreate(true);
            // Typing 26 letters leaves the 25 from A to Y in the field, with the Z dropped; Return
            // then creates that profile.
            Assert.Contains("TextField \"ABCDEFGHIJKLMNOPQRSTUVWXY\"", run.Do("frames 2\ntype ABCDEFGHIJKLMNOPQRSTUVWXYZ\nframes 1\nscreen\nkey Return\nframes 2"));
            Assert.True(Profiles.ProfileExists("ABCDEFGHIJKLMNOPQRSTUVWXY"));
            // The limit also holds in Profiles itself: the same 26 letters passed straight to
            // CreateProfile throw with this message.
            Assert.Equal("The profile name is too long.", Assert.Throws<ArgumentException>(() => Profiles.CreateProfile("ABCDEFGHIJKLMNOPQRSTUVWXYZ", false)).Message);

            Dialogs.ShowCreate(true);
            // BOB differs from the existing name only in case, yet the dialog shows the duplicate
            // message, so the check ignores case.
            Assert.Contains("A profile with the name 'BOB' already exists.", run.Do("frames 2\ntype BOB\nframes 1\nkey Return\nframes 2\nscreen"));
            Assert.Null(Dialogs.Created);
            // Two profiles: the first one and the 25-letter one; the refused name added none.
            Assert.Equal(2, Profiles.PlayerProfiles.Count);
            run.AssertNoErrors();
        }

        static void TwentyFirst()
        {
            GameRun run = Dialogs.Start();
            // Twenty profiles, the first of them selected, leave no slot free, as the dialog's
            // message then says.
            for (int i = 1; i <= 20; i++)
            {
                Profiles.CreateProfile("P" + i, i == 1);
            }
            Dialogs.ShowCreate(true);
            Assert.Contains("No profile slots left.", run.Do("frames 2\ntype Bob\nframes 1\nkey Return\nframes 2\nscreen"));
            // The file still holds twenty names, so the refused name was never written.
            Assert.Equal(20, Dialogs.Saved(run).Count);
            run.AssertNoErrors();
        }

        [Fact]
        public void ManageProfilesLoadsCreatesCopiesAndDeletes() => Fresh.Run(typeof(ProfileTests), nameof(Manage));

        /// <summary>
        /// Walks the manage dialog through load, create, copy, a cancelled and a confirmed delete,
        /// a double-click load and close, checking the selected profile and the order of names in
        /// the saved file after each step.
        /// </summary>
        static void Manage()
        {
            GameRun run = Dialogs.Start();
            Profiles.CreateProfile("Bob", true);
            Profiles.CreateProfile("Ann", false);
            // ShowManage also hooks the dialog's Closed event, which sets the static flag checked
            // at the end.
            Dialogs.ShowManage();
            run.Do("frames 2\nclick Ann\nframes 1\nclick Load\nframes 2");
            // Selected is read from the saved file, so Load must have written the new choice to
            // disk, not only changed it in memory.
            Assert.Equal("Ann", Dialogs.Saved(run).Selected);

            // A profile made through Create New in the manage dialog becomes the selected one.
            run.Do("click \"Create New\"\nframes 2\ntype Cid\nframes 1\nkey Return\nframes 2");
            Assert.Equal("Cid", Dialogs.Saved(run).Selected);

            // Two screen dumps go into one string: the first shows the copy prompt naming the
            // source, the second the list with the new entry.
            string shown = run.Do("click Bob\nframes 1\nclick Copy\nframes 2\nscreen\ntype \"Bob 2\"\nframes 1\nkey Return\nframes 2\nscreen");
            Assert.Contains("Copy the profile Bob", shown);
            Assert.Contains("Toggle \"Bob 2\"", shown);
            // New profiles, copies included, are appended: the copy comes last, after the one made
            // through Create New.
            Assert.Equal(new[] { "Bob", "Ann", "Cid", "Bob 2" }, Dialogs.Saved(run).Names);

            // MenuCancel answers the confirmation only: the window stays
            Assert.Contains("Delete the profile Ann?", run.Do("click Ann\nframes 1\nclick Delete\nframes 2\nscreen"));
            Assert.Contains("Toggle \"Ann\"", run.Do("key Escape\nframes 2\nscreen"));
            Assert.False(Dialogs.Closed);
            Assert.Contains("Delete the profile Ann?", run.Do("click Delete\nframes 2\nscreen"));
            // Return confirms the second prompt and the entry leaves the list, while the others
            // keep their order.
            Assert.DoesNotContain("Toggle \"Ann\"", run.Do("key Return\nframes 2\nscreen"));
            Assert.Equal(new[] { "Bob", "Cid", "Bob 2" }, Dialogs.Saved(run).Names);

            run.Do("click Bob\nframes 1\nclick Bob\nframes 1"); // a double click loads
            Assert.Equal("Bob", Dialogs.Saved(run).Selected);
            run.Do("click Close\nframes 1");
            Assert.True(Dialogs.Closed);
            run.AssertNoErrors();
        }

        [Fact]
        public void CopyKeepsTheProgressAndTheLoadedProfileCannotBeDeleted() => Fresh.Run(typeof(ProfileTests), nameof(CopyAndDeleteRules));

        /// <summary>
        /// Gives the only profile some progress, then checks that the dialog refuses to delete the
        /// loaded profile and that a copy carries the progress without becoming selected.
        /// </summary>
        static void CopyAndDeleteRules()
        {
            GameRun run = Dialogs.Start();
            Profiles.CreateProfile("Bob", true);
            // A level 2 completion in 50 seconds, level 3 unlocked and one module picked up give
            // the copy something to carry over.
            Profiles.CompletedCampainLevel(2, TimeSpan.FromSeconds(50));
            Profiles.UnlockLevel(3);
            Profiles.ModulePickedUp("Standard:ModuleI", 0);
            Dialogs.ShowManage();
            // The script is screen, click Delete, screen, all in one string, so the missing prompt
            // checked below covers the moment after the click.
            string shown = run.Do("frames 2\nscreen\nclick Delete\nframes 2\nscreen");
            // The label's 1 and 7 match the completed level count and found pickup count that the
            // copy is checked for below.
            Assert.Contains("Label \"1/14\\n7/60\"", shown);
            Assert.Contains("Button \"Delete\" (667, 524, 135, 40) disabled", shown);
            Assert.DoesNotContain("Delete the profile", shown);
            // Profiles enforces the same rule without the dialog.
            Assert.Equal("Can't delete the currently selected profile.", Assert.Throws<ArgumentException>(() => Profiles.DeleteProfile("Bob")).Message);

            run.Do("click Copy\nframes 2\ntype Bobby\nframes 1\nkey Return\nframes 2");
            // Index 1: the copy follows the only other profile.
            PlayerProfile copy = Profiles.PlayerProfiles[1];
            Assert.Equal("Bobby", copy.Name);
            // Copying leaves the selection on the source profile.
            Assert.Equal("Bob", Profiles.SelectedProfile.Name);
            Assert.Equal(1, copy.CompletedLevelCount);
            Assert.Equal(7, copy.PickupFoundCount);
            Assert.True(copy.IsLevelUnlocked(3) && copy.HasCollectedModule("Standard:ModuleI", 0));

            // Eighteen more, named P3 to P20, bring the count to twenty with the source and the
            // copy; Create New then shows the no-room message.
            for (int i = 3; i <= 20; i++)
            {
                Profiles.CreateProfile("P" + i, false);
            }
            Assert.Contains("There are 20 profiles, no more fit.", run.Do("click \"Create New\"\nframes 2\nscreen"));
            run.AssertNoErrors();
        }

        [Fact]
        public void DemoProfileFileOpenedByTheFullEditionIsEmptied()
        {
            // Both runs use the same folder: the first empties and fills it, the second reads what
            // it left.
            Fresh.Run(typeof(ProfileTests), nameof(DemoFile));
            Fresh.Run(typeof(ProfileTests), nameof(FullEdition));
        }

        static void DemoFile()
        {
            // True empties the folder first; started without an edition action, this run writes
            // the demo profiles file that the next run copies.
            Dialogs.Start(Dialogs.Folder("demo", true));
            Profiles.CreateProfile("Bob", true);
        }

        static void FullEdition()
        {
            string data = Dialogs.Folder("demo", false);
            // The demo file is put under the full edition's file name, so the full edition loads
            // it as its own.
            File.Copy(Path.Combine(data, "Profiles", "DemoProfiles.data"), Path.Combine(data, "Profiles", "Profiles.data"));
            // GameRun.FullEdition is passed as the action that Start runs after registering the
            // level.
            GameRun run = Dialogs.Start(data, GameRun.FullEdition);
            Assert.Contains("Error: Can't load a demo profile in the full game.", Engine.Log);
            // The file is refused as a whole: no profiles are left and none is selected.
            Assert.Empty(Profiles.PlayerProfiles);
            Assert.Null(Profiles.SelectedProfile);
            // The rewritten file is a full-edition one with no names.
            Dialogs.SavedFile saved = Dialogs.Saved(run);
            Assert.False(saved.IsDemo);
            Assert.Empty(saved.Names);
            run.AssertNoErrors();
        }

        [Fact]
        public void AnOlderProfileFileLoadsWithItsModulesReassigned() => Fresh.Run(typeof(ProfileTests), nameof(OlderFile));

        /// <summary>
        /// Writes a profiles file in an older layout by hand and checks that loading it keeps the
        /// name, times and unlocks, gives defaults for fields the layout lacks, and rebuilds the
        /// module stock.
        /// </summary>
        static void OlderFile()
        {
            string data = GameRun.NewDataFolder();
            Directory.CreateDirectory(Path.Combine(data, "Profiles"));
            // The file goes under the demo name, the one a run started without an edition action
            // reads.
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(data, "Profiles", "DemoProfiles.data"))))
            {
                // Version V3 (9): isDemo, the last profile, the profiles (Load_3: Load_2, then the VR times, saved flags, coins)
                w.Write(9); w.Write(true); w.Write(true); w.Write("Old"); w.Write(1);
                // The 42-second time written here as ticks is what GetBestTimeCampain(2) returns
                // below.
                w.Write("Old"); w.Write(false); w.Write(1); w.Write(2); w.Write(TimeSpan.FromSeconds(42).Ticks);
                w.Write(4); w.Write(2); w.Write(3); w.Write(4); w.Write(5);                   // unlocked levels
                // The GUID is new on each run, so nothing checked below rests on its value.
                w.Write(1); w.Write("ModuleI"); w.Write(1); w.Write(Guid.NewGuid().ToByteArray()); // old module ids
                w.Write(0);                                                                    // parts per level
                w.Write(0); w.Write(1); w.Write(2); w.Write(0); w.Write(false);
            }
            // Start loads the file at once, so the selected profile can be read right after.
            GameRun run = Dialogs.Start(data);
            PlayerProfile old = Profiles.SelectedProfile;
            Assert.Equal("Old", old.Name);
            Assert.Equal(TimeSpan.FromSeconds(42), Profiles.GetBestTimeCampain(2));
            // Fields the older layout lacks read as defaults: no custom VR level completed and no
            // campaign results saved.
            Assert.False(Profiles.IsCustomVRLevelCompleted("mine.BobEd"));
            Assert.False(old.IsCampaingResultsSaved(2));
            // The modules of the unlocked levels 4 and 5 are given again, with the default ones
            Assert.True(old.HasCollectedModule("Standard:ModuleL", 2) && old.HasCollectedModule("Standard:RocketMedium", 8));
            Assert.Equal(5, old.GetCollectedParts(5).CollectedParts);
            // Modules sorts the id=count pairs ordinally, so the expected string does not depend
            // on the order the tracker returns.
            Assert.Equal("Standard:ModuleI=3 Standard:ModuleJ=3 Standard:ModuleL=1 Standard:ModuleY=2 Standard:RocketMedium=1 Standard:RocketSmall=5", Dialogs.Modules());
            // UseTimer is called before the file is read again; the check expects the file on disk
            // at version 12, not the 9 it was written with.
            Profiles.UseTimer(true);
            Assert.Equal(12, Dialogs.Saved(run).Version);
            run.AssertNoErrors();
        }
    }

    /// <summary>
    /// A small level of the tests' own standing for the main menu: the widget manager (which initializes
    /// GUIDialogs and Profiles) and the menu's accept and back sounds; the dialogs open as NewMainMenu opens them.
    /// </summary>
    static class Dialogs
    {
        /// <summary>
        /// Menu sounds loaded by Setup, handed to the dialogs as their accept and back sounds.
        /// </summary>
        public static Sound Accept, Back;
        /// <summary>
        /// Null until the create dialog calls back, then the value it passed; ShowCreate sets it
        /// back to null.
        /// </summary>
        public static bool? Created;
        /// <summary>
        /// Only the manage dialog's Closed handler sets this, and nothing here sets it back to
        /// false.
        /// </summary>
        public static bool Closed;

        /// <summary>
        /// Wraps the run's setup: level 90 is registered under the ProfileDialogs name the run
        /// starts, then the optional before action runs.
        /// </summary>
        public static GameRun Start(string data = null, Action before = null)
        {
            return new GameRun("ProfileDialogs", data, () =>
            {
                Engine.RegisterLevel(90, "ProfileDialogs", Setup);
                if (before != null)
                {
                    before();
                }
            });
        }

        /// <summary>
        /// Runs as the level loads: the widget manager object must exist before any dialog is
        /// shown.
        /// </summary>
        static void Setup()
        {
            new GameObject("GUI").AddComponent<EvtWidgetManagerComponent>();
            Accept = Player.Levels.Sound("AcceptSound");
            Back = Player.Levels.Sound("BackSound");
        }

        public static void ShowCreate(bool cancelAllowed)
        {
            // Cleared first so an answer left from an earlier dialog is not taken for this one's.
            Created = null;
            GUIDialogs.CreateDialog.ShowCreate(result => Created = result, cancelAllowed, Accept, Back);
        }

        public static void ShowManage()
        {
            GUIDialogs.ManageDialog.Show(Accept, Back);
            // Each call adds another handler, but every one only sets the same flag.
            GUIDialogs.ManageDialog.Closed += () => Closed = true;
        }

        /// <summary>A data folder kept across the runs of one test; the first run empties it.</summary>
        public static string Folder(string name, bool first)
        {
            // The same name always gives the same path, which is how the runs of one test share
            // files.
            string folder = Path.Combine(Path.GetTempPath(), "bob-tests", "profiles-" + name);
            if (first && Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            return folder;
        }

        /// <summary>The modules the tracker holds for the selected profile, with their counts.</summary>
        public static string Modules()
        {
            // Each entry becomes the tracker's module id, an equals sign and its available count;
            // the ordinal sort fixes the order for string comparison.
            return string.Join(" ", Profiles.GetAvailableModules().Select(m => ShipBuilderModuleTracker.GetID(m.ShipModule) + "=" + m.TotalAvailable).OrderBy(s => s, StringComparer.Ordinal));
        }

        public sealed class SavedFile
        {
            public int Version;
            public bool IsDemo;
            public string Selected;
            public string[] Names;
            public int Count { get { return Names.Length; } }
        }

        /// <summary>The saved profiles file of the edition: its version, edition, selected profile and profile names.</summary>
        public static SavedFile Saved(GameRun run)
        {
            // The demo edition keeps its profiles in a separate file, chosen by the current
            // edition.
            string path = Path.Combine(run.Data, "Profiles", Demo.IsDemo ? "DemoProfiles.data" : "Profiles.data");
            // The whole file is read into memory first, so it is not held open while being parsed.
            using (BinaryReader r = new BinaryReader(new MemoryStream(File.ReadAllBytes(path))))
            {
                // Layout read in order: version, demo flag, a flag saying whether a selected name
                // follows, the profile count, then each profile.
                SavedFile file = new SavedFile { Version = r.ReadInt32(), IsDemo = r.ReadBoolean() };
                file.Selected = r.ReadBoolean() ? r.ReadString() : null;
                file.Names = new string[r.ReadInt32()];
                for (int i = 0; i < file.Names.Length; i++)
                {
                    // Each profile is parsed in full with the V6 loader to reach its name, which
                    // also moves the reader to the next profile.
                    file.Names[i] = PlayerProfile.CloudLoad(r, PlayerProfile.FileVersion.V6).Name;
                }
                return file;
            }
        }
    }
}

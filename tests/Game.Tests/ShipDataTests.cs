/*
 * Exercises ship blueprint storage and the code that uses blueprints: saving, loading, deleting
 * and converting ships in the shared Ships.data file, capturing a key binding and firing a rocket
 * with it, and snapping modules on the builder grid. Storage tests split into several Fresh.Run
 * scenarios that reuse one data folder per test, so a later run sees what an earlier one saved;
 * Folder empties it only when asked. Ship builds the same three-module blueprint both for saving
 * and for comparing, and WriteV1 writes the older ship layout that the conversion test reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Ship blueprints saved to, loaded from and deleted in Ships.data; old ships converted;
    /// a key binding captured and applied by a rocket; the module prefabs on the builder's grid.
    /// </summary>
    public class ShipDataTests
    {
        /// <summary>The data folder the starts of one test share, made empty by the first.</summary>
        static string Folder(string test, bool empty = false)
        {
            // The process id keeps concurrent test processes apart; within one process, every call
            // with the same test name returns the same path.
            string folder = Path.Combine(Path.GetTempPath(), "bob-tests", test + "-" + Environment.ProcessId);
            if (empty && Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            return folder;
        }

        static string ShipsFile(string data)
        {
            return Path.Combine(data, "UserCreatedContent", "Ships.data");
        }

        /// <summary>The cabin, a beam below it and a rocket below that, bound to the key.</summary>
        static ShipBlueprint Ship(string name, KeyBinding rocketKey)
        {
            // The cabin is the root; the beam at (0, -1) and the rocket at (0, -2) sit below it,
            // and only the rocket takes the key.
            ShipBlueprint ship = ShipBlueprint.CreateFromScratch(new ShipModuleBlueprint("Standard", "Cabin"));
            ship.Name = name;
            ship.AddModule(new ShipModuleBlueprint("Standard", "ModuleI"), new Point(0, -1));
            ship.AddModule(new ShipModuleBlueprint("Standard", "RocketMedium", rocketKey, Rotation45._0), new Point(0, -2));
            return ship;
        }

        static string[] Names()
        {
            // LoadShips puts the built-in DefaultShip first, as every expected list below shows.
            return ShipBlueprint.LoadShips().Select(ship => ship.Name).ToArray();
        }

        [Fact]
        public void SavedShipsLoadBackSortedAndOneIsDeleted()
        {
            // Three runs on one folder: save, then load and delete, then check that the deletion
            // persisted.
            Fresh.Run(typeof(ShipDataTests), nameof(Save_));
            Fresh.Run(typeof(ShipDataTests), nameof(LoadAndDelete_));
            Fresh.Run(typeof(ShipDataTests), nameof(Deleted_));
        }

        static void Save_()
        {
            GameRun run = new GameRun("1", Folder("saved", true));
            // Saved in the order Zeta, beta, Alpha; the file ends up sorted without regard to
            // case.
            ShipBlueprint.SaveShip(Ship("Zeta", KeyBinding.ConvertFromOldBinding("space")));
            ShipBlueprint.SaveShip(Ship("beta", KeyBinding.None));
            ShipBlueprint.SaveShip(Ship("Alpha", KeyBinding.None));
            using (BinaryReader file = new BinaryReader(File.OpenRead(ShipsFile(run.Data))))
            {
                // The header is version 2 and then the ship count, followed by the first ship,
                // which is Alpha although it was saved last.
                Assert.Equal(2, file.ReadInt32());
                Assert.Equal(3, file.ReadInt32());
                Assert.Equal("Alpha", file.ReadString());
            }
            run.AssertNoErrors();
        }

        static void LoadAndDelete_()
        {
            GameRun run = new GameRun("1", Folder("saved"));
            // Case-insensitive order: beta falls between Alpha and Zeta, which an ordinal sort
            // would not give, since capitals sort before small letters.
            Assert.Equal(new[] { "DefaultShip", "Alpha", "beta", "Zeta" }, Names());
            ShipBlueprint zeta = ShipBlueprint.LoadShips()[3];
            // Equality covers the key binding: the same ship with no key does not match.
            Assert.True(((IEquatable<ShipBlueprint>)zeta).Equals(Ship("Zeta", KeyBinding.ConvertFromOldBinding("space"))));
            Assert.False(((IEquatable<ShipBlueprint>)zeta).Equals(Ship("Zeta", KeyBinding.None)));
            // The default ship is the cabin alone.
            Assert.Equal("Cabin", Assert.Single(ShipBlueprint.LoadDefaultShip().Cast<ShipBlueprint.ModuleBlueprint>()).Blueprint.Name);
            // The name matches regardless of case; the next run checks that beta is gone.
            ShipBlueprint.DeleteShip("BETA");
            run.AssertNoErrors();
        }

        static void Deleted_()
        {
            new GameRun("1", Folder("saved"));
            Assert.Equal(new[] { "DefaultShip", "Alpha", "Zeta" }, Names());
        }

        [Fact]
        public void UnknownFileEmptyNameLongNameAndDefaultShipAreRefused() => Fresh.Run(typeof(ShipDataTests), nameof(Refused_));

        static void Refused_()
        {
            // The file holds only the integer 3, read as a version the loader does not know.
            string data = Folder("refused", true);
            Directory.CreateDirectory(Path.GetDirectoryName(ShipsFile(data)));
            File.WriteAllBytes(ShipsFile(data), BitConverter.GetBytes(3));
            new GameRun("1", data);
            // LoadShips reports the unknown version through the exception's message.
            Assert.Contains("Unknown file format", Assert.ThrowsAny<Exception>(() => ShipBlueprint.LoadShips()).Message);
            // The bad file is removed so the saves below start a new one.
            File.Delete(ShipsFile(data));

            // Names must be non-empty and at most 25 characters: 26 is refused, and the
            // 25-character name below is saved.
            Assert.Equal("Can only save a ship blueprint if it has a name.", Assert.Throws<ArgumentException>(() => ShipBlueprint.SaveShip(Ship("", KeyBinding.None))).Message);
            Assert.Equal("Ship name too long.", Assert.Throws<ArgumentException>(() => ShipBlueprint.SaveShip(Ship(new string('x', 26), KeyBinding.None))).Message);
            // The default ship's name is reserved in any letter case, and saving under it throws.
            Assert.True(ShipBlueprint.IsReadOnly("defaultSHIP"));
            Assert.Throws<UnauthorizedAccessException>(() => ShipBlueprint.SaveShip(Ship("defaultSHIP", KeyBinding.None)));
            ShipBlueprint.SaveShip(Ship(new string('x', 25), KeyBinding.None));
            Assert.Equal(new[] { "DefaultShip", new string('x', 25) }, Names());
        }

        [Fact]
        public void OldShipFilesAreImportedIntoAVersion1ShipsFileAndRemoved() => Fresh.Run(typeof(ShipDataTests), nameof(Converted_));

        /// <summary>A ship in the V1 format: the cabin and a rocket with an old key name.</summary>
        static void WriteV1(BinaryWriter writer, string name, string key)
        {
            // Per ship: name and module count, then for each module its name, key name (empty for
            // the cabin), rotation as an integer and two more integers, 0 and 0 for the cabin and
            // -1 and 0 for the rocket.
            writer.Write(name);
            writer.Write(2);
            foreach (string module in new[] { "Cabin", "RocketSmall" })
            {
                writer.Write(module);
                writer.Write(module == "Cabin" ? "" : key);
                writer.Write((int)Rotation45._270);
                writer.Write(module == "Cabin" ? 0 : -1);
                writer.Write(0);
            }
        }

        /// <summary>
        /// Starts with a version 1 Ships.data holding one ship plus a folder of single-ship files,
        /// one of which has a name differing from that ship only in case.
        /// </summary>
        static void Converted_()
        {
            string data = Folder("converted", true);
            string oldShips = Path.Combine(data, "UserCreatedContent", "Ships");
            Directory.CreateDirectory(oldShips);
            using (BinaryWriter writer = new BinaryWriter(File.Create(ShipsFile(data))))
            {
                // Version 1, then a count of one ship.
                writer.Write(1);
                writer.Write(1);
                WriteV1(writer, "Kept", "[+]");
            }
            // The second file's name matches the ship already in Ships.data except for the capital
            // letter.
            foreach (string[] ship in new[] { new[] { "Old", "joystick button 3" }, new[] { "kept", "a" } })
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(oldShips, ship[0] + ".ship"))))
                {
                    WriteV1(writer, ship[0], ship[1]);
                }
            }
            // Starting level 0 does the import; nothing else runs before the checks.
            new GameRun("0", data);

            Assert.False(Directory.Exists(oldShips));
            // The rewritten file's first integer, the version, is now 2.
            Assert.Equal(2, BitConverter.ToInt32(File.ReadAllBytes(ShipsFile(data)), 0));
            // Only one of the two ships named alike survives, the one with the capital K, and Old
            // is added.
            Assert.Equal(new[] { "DefaultShip", "Kept", "Old" }, Names());
            // After skipping DefaultShip, each ship's last module is its rocket, and its primary
            // key code is taken.
            KeyCode[] keys = ShipBlueprint.LoadShips().Skip(1).Select(ship => ship.Cast<ShipBlueprint.ModuleBlueprint>().Last().Blueprint.KeyBinding.GetKeyCode(0)).ToArray();
            // KeypadPlus comes from the old name [+], so the surviving ship is the one from
            // Ships.data, not the file whose key was a; joystick button 3 becomes JoystickButton3.
            Assert.Equal(new[] { KeyCode.KeypadPlus, KeyCode.JoystickButton3 }, keys);
        }

        [Fact]
        public void KeyCapturedInAFrameFiresTheRocketWhileHeld() => Fresh.Run(typeof(ShipDataTests), nameof(KeyBound_));

        static void KeyBound_()
        {
            // A frame is stepped before polling so the input state is current.
            GameRun run = new GameRun("1");
            run.Do("frames 1");
            KeyBinding binding;
            // No key was pressed in the last frame, so FromCurrentKey returns false.
            Assert.False(KeyBinding.FromCurrentKey(out binding));
            run.Do("key Space\nframes 1");
            // Space pressed in the last frame becomes the primary binding.
            Assert.True(KeyBinding.FromCurrentKey(out binding));
            run.Do("hold Joystick1Button1\nframes 1");
            // ChangeBinding captures into slot 1 while the joystick button is held; the result is
            // read back as an axis below.
            binding.ChangeBinding(1);
            run.Do("release Joystick1Button1\nframes 1");
            Assert.Equal(KeyCode.Space, binding.GetKeyCode(0));
            Assert.Equal("GamepadLeftStickX", binding.GetAxis(1));
            // Names resolve through the ship assets: slot 0 gives the primary name, slot 1 the
            // alternate.
            Assert.Equal("Space", Player.ShipAssets.KeyNames().GetPrimaryName(binding));
            Assert.Equal("Left stick Left", Player.ShipAssets.KeyNames().GetAlternateName(binding));

            GameObject ship = new GameObject("Ship");
            ship.AddComponent<Rigidbody>();
            // The rocket is built on an object with a Rigidbody and bound to the captured binding.
            ShipModule rocket = new ShipModuleBlueprint("Standard", "RocketMedium", binding, Rotation45._0).CreateInGameModule(ship.transform);
            ParticleEmitter flame = rocket.GetComponent<Thruster>().Effect;
            run.Do("frames 1");
            // Nothing held, so no flame.
            Assert.False(flame.emit);
            // Holding Space for two frames both reads as down and lights the flame.
            run.Do("hold Space\nframes 2");
            Assert.True(binding.IsDown());
            Assert.True(flame.emit);
            run.Do("release Space\nframes 1");
            Assert.False(flame.emit);
            // The alternate input alone also fires the rocket.
            run.Do("hold Joystick1Button1\nframes 1");
            Assert.True(flame.emit);
            run.AssertNoErrors();
        }

        [Fact]
        public void BuilderModulesSnapOnlyWhereTheirShapesConnect() => Fresh.Run(typeof(ShipDataTests), nameof(Snapping_));

        /// <summary>Puts a tutorial ship on the grid, snapping each module to those before it.</summary>
        static void Build(ShipBuilderGrid grid, string tutorial)
        {
            // Cleared first so the previous tutorial's modules do not block the new layout.
            grid.Clear();
            foreach (ShipBlueprint.ModuleBlueprint module in ShipBlueprint.LoadTutorialShip(tutorial))
            {
                // The root becomes the cabin; every other module goes to the cabin position plus
                // its offset, and each snap must succeed, with the module name as the failure
                // message.
                if (module.IsRoot)
                {
                    grid.AddCabin(module.Blueprint.CreateShipBuilderCabin(grid.transform));
                }
                else
                {
                    Assert.True(grid.SnapModule(grid.CabinPosition + module.Offset, module.Blueprint.CreateShipBuilderModule(grid.transform), true), module.Blueprint.Name);
                }
            }
        }

        static void Snapping_()
        {
            GameRun run = new GameRun("1");
            ShipBuilderGrid grid = new GameObject("Grid").AddComponent<ShipBuilderGrid>();
            // Each call creates a fresh builder module of the named type and rotation and tries to
            // snap it at the point.
            Func<int, int, string, Rotation45, bool> snap = (x, y, name, rotation) =>
                grid.SnapModule(new Point(x, y), new ShipModuleBlueprint("Standard", name, rotation).CreateShipBuilderModule(grid.transform), true);

            // Tutorial1: cabin (10,10), ModuleL (11,10) joining left and top, ModuleJ (11,11) from bottom to the top right corner
            Build(grid, "Tutorial1");
            // A ModuleI turned 90 degrees at (12,10) is refused; a ModuleY at (12,12) snaps turned
            // 90 but not at 0, and once it is placed a ModuleI at (13,12) snaps too.
            Assert.False(snap(12, 10, "ModuleI", Rotation45._90));
            Assert.False(snap(12, 12, "ModuleY", Rotation45._0));
            Assert.True(snap(12, 12, "ModuleY", Rotation45._90));
            Assert.False(snap(12, 11, "ModuleX", Rotation45._0));
            Assert.True(snap(13, 12, "ModuleI", Rotation45._90));

            // Tutorial3: cabin (10,10), ModuleI (10,9); a rocket attaches by its top and keeps its flame side free
            Build(grid, "Tutorial3");
            // A small rocket beside the cabin is refused at 90 and accepted at 270, so its
            // rotation decides which side meets the cabin.
            Assert.False(snap(9, 10, "RocketSmall", Rotation45._90));
            Assert.True(snap(9, 10, "RocketSmall", Rotation45._270));
            Assert.True(snap(10, 8, "RocketMedium", Rotation45._0));
            // (10,7) is refused because it touches only the medium rocket's flame side.
            Assert.False(snap(10, 7, "ModuleI", Rotation45._0));
            run.Do("frames 1");
            run.AssertNoErrors();
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The ship data: a builder and an in-game prefab of every module and of the cabin, the snap marker,
    /// the default and tutorial ships, and the names of the keys a module can be bound to.
    /// </summary>
    public static class ShipAssets
    {
        public const string Theme = "Standard";
        public const string CabinName = "Cabin";

        /// <summary>
        /// Module name, the sides and corners it connects by at rotation 0 (SnapDirection), the connection slots
        /// it keeps free (SlotPosition: a rocket's flame, a tractor beam's beam), the force of a rocket, its tooltip.
        /// </summary>
        static readonly string[][] Shapes =
        {
            new[] { CabinName, "Right Top Left Bottom", "", "", "Bob's cabin. Every ship is built around it." },
            new[] { "ModuleI", "Top Bottom", "", "", "Straight beam. Joins two opposite sides." },
            new[] { "ModuleJ", "Bottom TopRight", "", "", "Bent beam. Turns from a side to a corner." },
            new[] { "ModuleL", "Bottom Right", "", "", "Corner beam. Joins two neighbouring sides." },
            new[] { "ModuleT", "Left Right Bottom", "", "", "T beam. Joins three sides." },
            new[] { "ModuleV", "TopLeft TopRight", "", "", "V beam. Joins two corners." },
            new[] { "ModuleX", "Right Top Left Bottom", "", "", "Cross beam. Joins all four sides." },
            new[] { "ModuleY", "Bottom TopLeft TopRight", "", "", "Y beam. Joins a side and the two far corners." },
            new[] { "RocketLarge", "Top", "BottomLeft BottomRight", "800", "Large rocket. Pushes hard while its key is held." },
            new[] { "RocketMedium", "Top", "BottomLeft BottomRight", "400", "Rocket. Pushes while its key is held." },
            new[] { "RocketSmall", "Top", "BottomLeft BottomRight", "200", "Small rocket. Pushes gently while its key is held." },
            new[] { "ToolTractorBeamPull", "Top", "BottomLeft BottomRight", "", "Tractor beam. Pulls things while its key is held." },
            new[] { "ToolTractorBeamPush", "Top", "BottomLeft BottomRight", "", "Pusher beam. Pushes things away while its key is held." },
        };

        public static void Register()
        {
            for (int i = 0; i < Shapes.Length; i++)
            {
                string[] shape = Shapes[i];
                int order = i;
                Engine.RegisterResource("ShipModules/" + Theme + "/Shipbuilder/" + shape[0], () => Module(shape, order, true));
                Engine.RegisterResource("ShipModules/" + Theme + "/InGame/" + shape[0], () => Module(shape, order, false));
            }
            Engine.RegisterResource("ShipModules/EditorMode/SnapMarker", () => Model(new GameObject("SnapMarker"), "Model").AddComponent<SnapMarker>().gameObject);
            Engine.RegisterResource("Ships/" + ShipBlueprint.DefaultShipName, () => Ship(ShipBlueprint.DefaultShipName));
            // Tutorial1: the ModuleY target at (12, 12), turned 90 degrees, snaps to the corner of the ModuleJ
            Engine.RegisterResource("Tutorial/Ships/Tutorial1", () => Ship("Tutorial1", "ModuleL", 1, 0, Rotation45._180, "ModuleJ", 1, 1, Rotation45._0));
            // Tutorial3: the RocketMedium target at (10, 8) snaps below the ModuleI
            Engine.RegisterResource("Tutorial/Ships/Tutorial3", () => Ship("Tutorial3", "ModuleI", 0, -1, Rotation45._0));
        }

        /// <summary>A module prefab from its row of the shape table: the builder variant or the in-game one.</summary>
        static GameObject Module(string[] shape, int order, bool builder)
        {
            string name = shape[0];
            GameObject go = Model(new GameObject(name), "Model");
            bool cabin = name == CabinName, rocket = shape[3].Length > 0, beam = name.StartsWith("ToolTractorBeam", StringComparison.Ordinal);
            if (!cabin)
            {
                Model(go, "Model45");
            }
            if (builder && cabin)
            {
                ShipCabinPart part = new GameObject("CabinPart").AddComponent<ShipCabinPart>();
                part.transform.parent = go.transform;
                part.SnapDirections = Parse<SnapDirection>(shape[1]);
                part.ExtraConnectionsSlots = Parse<SlotPosition>(shape[2]);
                part.Offset = new UnityPoint();
                go.AddComponent<ShipCabin>();
            }
            else if (builder)
            {
                ShipModuleSB module = go.AddComponent<ShipModuleSB>();
                module.SnapDirections = Parse<SnapDirection>(shape[1]);
                module.ExtraConnectionsSlots = Parse<SlotPosition>(shape[2]);
                module.RequireKeyBinding = rocket || beam;
                module.GhostMaterial = new Material(string.Empty) { name = "Ghost", color = new Color(1f, 1f, 1f, 0.5f) };
                module.TooltipLS = GuiData.Switcher<PartTooltip_LanguageSwitcher, PartTooltip>();
                module.TooltipLS.english.Tooltip = shape[4];
                module.TooltipLS.german.Tooltip = shape[4] + " (de)";
                module.GUISortOrder = order;
            }
            else
            {
                go.AddComponent<Collider>();
                go.AddComponent<ShipModule>().Cabin = cabin;
                if (rocket)
                {
                    Thruster thruster = go.AddComponent<Thruster>();
                    GameObject flame = new GameObject("Flame");
                    flame.transform.parent = go.transform;
                    thruster.Effect = flame.AddComponent<ParticleEmitter>();
                    thruster.Force = float.Parse(shape[3], System.Globalization.CultureInfo.InvariantCulture);
                    thruster.ThrustSound = new AudioClip { name = "Thrust" };
                }
                if (beam)
                {
                    TractorBeam tractor = go.AddComponent<TractorBeam>();
                    tractor.Effect = new GameObject("TractorBeamEffect").AddComponent<LineRenderer>();
                    tractor.HasPull = name.EndsWith("Pull", StringComparison.Ordinal);
                    tractor.HasPush = !tractor.HasPull;
                    tractor.PullSound = new AudioClip { name = "Pull" };
                    tractor.PushSound = new AudioClip { name = "Push" };
                    tractor.HoldSound = new AudioClip { name = "Hold" };
                }
            }
            return go;
        }

        /// <summary>Adds a child with a renderer standing for a model; returns the parent.</summary>
        static GameObject Model(GameObject parent, string name)
        {
            GameObject model = new GameObject(name);
            model.AddComponent<MeshFilter>();
            model.AddComponent<MeshRenderer>();
            model.transform.parent = parent.transform;
            return parent;
        }

        static T[] Parse<T>(string names) where T : struct
        {
            return Array.ConvertAll(names.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), n => (T)Enum.Parse(typeof(T), n));
        }

        /// <summary>
        /// A ship asset: the cabin and the modules given as (name, x, y, rotation), in the bytes the game's own
        /// ship writer makes (ShipBlueprint.SaveToFile, as the special ships were exported).
        /// </summary>
        static ShipAsset Ship(string name, params object[] modules)
        {
            ShipBlueprint ship = ShipBlueprint.CreateFromScratch(new ShipModuleBlueprint(Theme, CabinName));
            ship.Name = name;
            for (int i = 0; i < modules.Length; i += 4)
            {
                ship.AddModule(new ShipModuleBlueprint(Theme, (string)modules[i], (Rotation45)modules[i + 3]), new Point((int)modules[i + 1], (int)modules[i + 2]));
            }
            string file = Path.GetTempFileName();
            ship.SaveToFile(file);
            ShipAsset asset = ScriptableObject.CreateInstance<ShipAsset>();
            asset.name = name;
            asset.ShipData = File.ReadAllBytes(file);
            File.Delete(file);
            return asset;
        }

        /// <summary>
        /// The names shown for key bindings (KeyboardGamepadNames), one per bindable axis (KeyBinding.ValidAxes)
        /// and gamepad button (KeyBinding.GamepadKeys), enabled as Unity enables a loaded asset.
        /// </summary>
        public static KeyboardGamepadNames KeyNames()
        {
            KeyboardGamepadNames names = ScriptableObject.CreateInstance<KeyboardGamepadNames>();
            names.name = "KeyboardGamepadNames";
            names.AxisNames = new[] { "Left stick {0}", "Left stick {0}", "Triggers {0}", "Right stick {0}", "Right stick {0}", "D-pad {0}", "D-pad {0}" };
            names.AxisModifiers = Array.ConvertAll(new[] { "Right Left", "Up Down", "Left Right", "Right Left", "Up Down", "Right Left", "Up Down" },
                pair => new KeyboardGamepadNames.AxisModifier { Positive = pair.Split(' ')[0], Negative = pair.Split(' ')[1] });
            names.GamepadNames = new[] { "A", "B", "X", "Y", "LB", "RB", "Back", "Start", "Left stick", "Right stick" };
            typeof(KeyboardGamepadNames).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(names, null);
            return names;
        }
    }
}

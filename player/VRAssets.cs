using UnityEngine;

namespace Player
{
    /// <summary>
    /// The VR missions' data assets under "VR", as the VR screen loads them (Resources.LoadAll), in the order
    /// of their scenes: a mission with unlimited parts and a default ship of its own, one with the custom parts
    /// it hands out, one with the parts the profile has collected.
    /// </summary>
    public static class VRAssets
    {
        /// <summary>The mission scenes, in the order of the data assets: scene Levels.FirstVRMission + i.</summary>
        public static readonly string[] Scenes = { "VRTestFlight", "VRLeanBuild", "VRScrapyard" };

        public static void Register()
        {
            Engine.RegisterResource("VR/TestFlight", () => Mission(0, 0, "Test flight", "Fly Bob through the gate.", ShipParts.Unlimited, 60, 30,
                ShipAssets.Ship("Glider", "RocketMedium", 0, -1, Rotation45._0)));
            Engine.RegisterResource("VR/LeanBuild", () => Mission(1, 2, "Lean build", "Build a ship from the parts given.", ShipParts.Custom, 90, 45,
                null, Part("RocketSmall", 2), Part("ModuleI", 3)));
            Engine.RegisterResource("VR/Scrapyard", () => Mission(2, 1, "Scrapyard", "Only the parts you found will do.", ShipParts.Unlocked, 120, 60, null));
        }

        /// <summary>Mission number i of Scenes, its names and description (german marked "(de)"), parts and medal times in seconds.</summary>
        static VRMetaData Mission(int i, int sortID, string name, string description, ShipParts parts, int silver, int gold, ShipAsset ship, params CustomModule[] modules)
        {
            VRMetaData data = ScriptableObject.CreateInstance<VRMetaData>();
            data.name = Scenes[i];
            data.english = new VRLevelNameDescription { DisplayName = name, Description = description };
            data.german = new VRLevelNameDescription { DisplayName = name + " (de)", Description = description + " (de)" };
            data.sceneName = Scenes[i];
            data.missionID = i;
            data.sortID = sortID;
            data.availableParts = parts;
            data.defaultShip = ship;
            data.customModules = modules;
            data.silverTime = new TimeEntry { Seconds = silver };
            data.goldTime = new TimeEntry { Seconds = gold };
            return data;
        }

        static CustomModule Part(string name, int count)
        {
            return new CustomModule { Name = name, Count = count };
        }
    }
}

using UnityEngine;

namespace Player
{
    /// <summary>The assets the adventure levels load: the ship's root prefab and the loading bar's data.</summary>
    public static class AdventureAssets
    {
        public static void Register()
        {
            Engine.RegisterResource("Ship", Ship);
            Engine.RegisterResource("Data/LoadingBarData", LoadingBarData);
        }

        /// <summary>
        /// The root every assembled ship is built under (ShipAssembler): the composite builder that joins the
        /// modules into one body, and the Resetable that puts the ship back at its reset point. The
        /// ShipIdentifier is added by whoever spawns the ship.
        /// </summary>
        static Object Ship()
        {
            GameObject ship = new GameObject("Ship");
            ship.AddComponent<Rigidbody>();
            ship.AddComponent<CompositeBuilder>();
            ship.AddComponent<Resetable>().resetSound = Levels.Sound("ResetSound", ship.transform);
            return ship;
        }

        static Object LoadingBarData()
        {
            LoadingBarData data = new LoadingBarData();
            data.WindowSize = new UnitySize { Width = 400, Height = 100 };
            data.BarImage = Levels.Art("LoadingBar", 300, 20);
            data.BarBackgroundImage = Levels.Art("LoadingBarBackground", 300, 20);
            data.Skin = GuiData.Skin("LoadingBarSkin", "LoadingText");
            data.Animation = new GUIAnimation { Frames = new[] { Levels.Art("Loading1", 64, 64), Levels.Art("Loading2", 64, 64) } };
            return data;
        }
    }
}

using UnityEngine;

namespace Player
{
    /// <summary>The VR loading screen and the VR mission scenes (the level frame with a VR goal).</summary>
    public static class VRLevels
    {
        public static void Register()
        {
            Engine.RegisterLevel(Levels.VRLoadingScreen, "VRLoadingScreen", SetupLoadingScreen);
            for (int i = 0; i < VRAssets.Scenes.Length; i++)
            {
                Engine.RegisterLevel(Levels.FirstVRMission + i, VRAssets.Scenes[i], () => AdventureLevels.Frame(true, false));
            }
        }

        /// <summary>The mission's name typed out letter by letter, then its scene loads.</summary>
        static void SetupLoadingScreen()
        {
            Levels.Camera();
            VRLoadingScreen screen = new GameObject("VRLoadingScreen").AddComponent<VRLoadingScreen>();
            screen.stepTime = 0.02f;
            screen.textStyle = new GUIStyle("label");
            screen.Strings = GuiData.Switcher<VRLoadingData_LanguageSwitcher, VRLoadingData>();
#pragma warning disable 618
            screen.Strings.english.VRMission = "VR mission:";
            screen.Strings.english.Loading = "Loading...";
            screen.Strings.german.VRMission = "VR-Mission:";
            screen.Strings.german.Loading = "Lade...";
#pragma warning restore 618
        }
    }
}

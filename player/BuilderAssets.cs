using UnityEngine;

namespace Player
{
    /// <summary>The data assets the ship builder loads.</summary>
    public static class BuilderAssets
    {
        public static void Register()
        {
            Engine.RegisterResource("Data/TutorialMessage", TutorialMessage);
        }

        /// <summary>The settings of the tutorial message window, the asset "Data/TutorialMessage".</summary>
        static Object TutorialMessage()
        {
            return BuilderSetup.Each(GuiData.Switcher<GUIData_TutorialMessage_LanguageSwitcher, GUIData_TutorialMessage>(), (GUIData_TutorialMessage message, string de) =>
            {
                message.SkinToUse = GuiData.Skin("TutorialSkin", "TutorialNext", "TutorialSkip");
                message.NextButtonWidth = message.SkipButtonWidth = 100;
                message.NextButtonHeight = message.SkipButtonHeight = 30;
            });
        }
    }
}

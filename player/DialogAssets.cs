using UnityEngine;

namespace Player
{
    /// <summary>The data of the dialogs every screen uses (GUIDialogs) and of the delayed tooltips.</summary>
    public static class DialogAssets
    {
        public static void Register()
        {
            Engine.RegisterResource("Data/ConfirmDialogData", () => GuiData.Asset<GUIData_ConfirmDialog>());
            Engine.RegisterResource("Data/MessageDialogData", () => GuiData.Asset<GUIData_MessageDialog>());
            Engine.RegisterResource("Data/CreateProfile", () => GuiData.Switcher<GUIData_CreateProfile_LanguageSwitcher, GUIData_CreateProfile>());
            Engine.RegisterResource("Data/ManageProfiles", () => GuiData.Switcher<GUIData_ManageProfiles_LanguageSwitcher, GUIData_ManageProfiles>());
            Engine.RegisterResource("Data/GlobalGUIData", () => GuiData.Asset<GlobalGUIData>());
        }
    }
}

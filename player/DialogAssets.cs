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
            Engine.RegisterResource("Data/CreateProfile", ProfileAssets.CreateProfile);
            Engine.RegisterResource("Data/ManageProfiles", ProfileAssets.ManageProfiles);
            Engine.RegisterResource("Data/GlobalGUIData", () => GuiData.Asset<GlobalGUIData>());
        }
    }
}

using UnityEngine;

namespace Player
{
    /// <summary>
    /// The data of the dialogs every screen uses (GUIDialogs) and of the delayed tooltips. Each dialog is a
    /// window centred on the widget screen; its text lies above a row of buttons, all inside the window.
    /// The dialog buttons show no text of their own: their tooltips name them ("~Yes").
    /// </summary>
    public static class DialogAssets
    {
        public static void Register()
        {
            Engine.RegisterResource("Data/ConfirmDialogData", ConfirmDialogData);
            Engine.RegisterResource("Data/MessageDialogData", MessageDialogData);
            Engine.RegisterResource("Data/CreateProfile", ProfileAssets.CreateProfile);
            Engine.RegisterResource("Data/ManageProfiles", ProfileAssets.ManageProfiles);
            Engine.RegisterResource("Data/GlobalGUIData", () =>
            {
                GlobalGUIData d = GuiData.Asset<GlobalGUIData>();
                d.Skin = Skin();
                d.TooltipStyle = "Tooltip";
                d.TooltipCursorOffset = new UnityPoint { x = 16, y = 20 };//right of and below the cursor: the tooltip never lies under the click
                d.TooltipMaxWidth = 300;
                d.TolltipDelay = 0.5f;
                return d;
            });
        }

        static GUISkin skin;

        /// <summary>The game's skin: the built-in styles and the tooltip style.</summary>
        public static GUISkin Skin()
        {
            // The skin is built once and cached, so the message dialog and the global GUI data get
            // the very same instance.
            if (skin == null)
            {
                GUIStyle tooltip = new GUIStyle();
                tooltip.name = "Tooltip";
                tooltip.wordWrap = true;
                tooltip.padding = new RectOffset(4, 4, 4, 4);
                // Instantiate makes a copy, so renaming it and replacing its custom styles leaves
                // GUI.skin itself as it was.
                skin = (GUISkin)Object.Instantiate(GUI.skin);
                skin.name = "GameSkin";
                // This is the only custom style, and its name "Tooltip" must match the
                // TooltipStyle that GlobalGUIData sets.
                skin.customStyles = new[] { tooltip };
            }
            return skin;
        }

        /// <summary>400x200: the text, then Yes (No) Cancel spread over the button row.</summary>
        static Object ConfirmDialogData()
        {
            GUIData_ConfirmDialog d = GuiData.Asset<GUIData_ConfirmDialog>();
            d.window.Position = GuiData.Centered(400, 200);
            d.window.Content = new GUIContent();
            d.text.Position = GuiData.At(20, 30, 360, 80);
            // The row spans x 20 to 380 and y 130 to 170, so it stays inside the 400x200 window;
            // three 100-wide buttons fit in its 360.
            d.ButtonArea = new Rect(20, 130, 360, 40);
            d.ButtonWidth = 100;
            d.ButtonHeight = 40;
            return d;
        }

        /// <summary>400x200: the text, then OK centred 20 pixels above the bottom.</summary>
        static Object MessageDialogData()
        {
            GUIData_MessageDialog d = GuiData.Asset<GUIData_MessageDialog>();
            d.SkinToUse = Skin();
            d.Width = 400;
            d.Height = 200;
            d.Text = new Rect(20, 20, 360, 100);
            d.ButtonWidth = 100;
            d.ButtonHeight = 40;
            // The 60 is measured to the button's top, so the top is at 200 - 60 = 140 and the
            // 40-high button ends at 180, 20 above the bottom.
            d.ButtonBottomOffset = 60;
            return d;
        }

    }
}

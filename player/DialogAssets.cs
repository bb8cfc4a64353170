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
            Engine.RegisterResource("Data/CreateProfile", () =>
            {
                GUIData_CreateProfile_LanguageSwitcher s = GuiData.Switcher<GUIData_CreateProfile_LanguageSwitcher, GUIData_CreateProfile>();
                CreateProfile(s.english, string.Empty);
                CreateProfile(s.german, " (de)");
                return s;
            });
            Engine.RegisterResource("Data/ManageProfiles", () =>
            {
                GUIData_ManageProfiles_LanguageSwitcher s = GuiData.Switcher<GUIData_ManageProfiles_LanguageSwitcher, GUIData_ManageProfiles>();
                ManageProfiles(s.english, string.Empty);
                ManageProfiles(s.german, " (de)");
                return s;
            });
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
        static GUISkin Skin()
        {
            if (skin == null)
            {
                GUIStyle tooltip = new GUIStyle();
                tooltip.name = "Tooltip";
                tooltip.wordWrap = true;
                tooltip.padding = new RectOffset(4, 4, 4, 4);
                skin = new GUISkin();
                skin.name = "GameSkin";
                skin.customStyles = new[] { tooltip };
            }
            return skin;
        }

        /// <summary>The same rect on every aspect ratio (a place inside a window).</summary>
        static AspectRatioPosition At(float x, float y, float width, float height)
        {
            Rect r = new Rect(x, y, width, height);
            return new AspectRatioPosition { Position_4_3 = r, Position_16_10 = r, Position_16_9 = r };
        }

        /// <summary>A window centred on the widget screen of each aspect ratio (1024x768, 1280x800, 1280x720).</summary>
        static AspectRatioPosition Centered(float width, float height)
        {
            return new AspectRatioPosition
            {
                Position_4_3 = new Rect((1024 - width) / 2, (768 - height) / 2, width, height),
                Position_16_10 = new Rect((1280 - width) / 2, (800 - height) / 2, width, height),
                Position_16_9 = new Rect((1280 - width) / 2, (720 - height) / 2, width, height),
            };
        }

        /// <summary>400x200: the text, then Yes (No) Cancel spread over the button row.</summary>
        static Object ConfirmDialogData()
        {
            GUIData_ConfirmDialog d = GuiData.Asset<GUIData_ConfirmDialog>();
            d.window.Position = Centered(400, 200);
            d.window.Content = new GUIContent();
            d.text.Position = At(20, 30, 360, 80);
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
            d.ButtonBottomOffset = 60;
            return d;
        }

        /// <summary>400x200: header, name field, Create and Cancel.</summary>
        static void CreateProfile(GUIData_CreateProfile d, string de)
        {
            d.SkinToUse = Skin();
            d.Width = 400;
            d.Height = 200;
            d.Header = new Rect(20, 20, 360, 30);
            d.TextField = new Rect(20, 70, 360, 30);
            d.CreateButton = new Rect(60, 130, 120, 40);
            d.CancelButton = new Rect(220, 130, 120, 40);
            d.CreateProfile = "Enter the name of the new profile:" + de;
            d.CopyProfile = "Enter the name for the copy of '{0}':" + de;
            d.CreateEnabledTooltip = "Create" + de;
            d.CopyEnabledTooltip = "Copy" + de;
            d.CreateDisabledTooltip = d.CopyDisabledTooltip = "Enter a name first" + de;
            d.CancelCreateTooltip = d.CancelCopyTooltip = "Cancel" + de;
        }

        /// <summary>600x400: header, the profile list left, the profile's values right, the buttons below.</summary>
        static void ManageProfiles(GUIData_ManageProfiles d, string de)
        {
            d.window.Position = Centered(600, 400);
            d.window.Content = new GUIContent();
            d.header.Position = At(20, 20, 560, 30);
            d.header.Content = new GUIContent("Profiles" + de);
            d.profileListBackground.Position = At(20, 60, 270, 260);
            d.profileListBackground.Content = new GUIContent();
            d.profileList.Position = At(25, 65, 260, 250);
            d.profileList.ContentPosition = At(0, 0, 240, 250);
            d.profileList.AutoResize = true;
            d.ListItemHeight = 30;
            d.profileViewBackground.Position = At(310, 60, 270, 260);
            d.profileViewBackground.Content = new GUIContent();
            d.profileViewHeader.Position = At(320, 70, 250, 30);
            d.profileViewLabels.Position = At(320, 110, 140, 60);
            d.profileViewLabels.Content = new GUIContent("Completed levels:\nPickups found:" + de);
            d.profileViewValues.Position = At(470, 110, 100, 60);
            d.createNewButton.Position = At(20, 340, 100, 40);
            d.loadButton.Position = At(130, 340, 100, 40);
            d.copyButton.Position = At(240, 340, 100, 40);
            d.deleteButton.Position = At(350, 340, 100, 40);
            d.closeButton.Position = At(480, 340, 100, 40);
            d.profileLimitReached = "You can't have more than 20 profiles." + de;
            d.profileLimitReachedOK = "OK" + de;
            d.confirmDelete = "Do you really want to delete the profile '{0}'?" + de;
            d.confirmYes = "Yes" + de;
            d.confirmNo = "No" + de;
        }
    }
}

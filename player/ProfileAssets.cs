/*
 * Builds the language-switcher assets for the create-profile and manage-profiles dialogs. Each
 * public method gets a switcher from GuiData.Switcher and fills its English and German entries
 * through the same setter, so both languages share one layout. The German texts differ only by a
 * trailing " (de)". SetCreate writes fixed rectangles and texts; SetManage places each widget
 * through Set, which gives it a position and a content together.
 */
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The data of the profile dialogs ("Data/CreateProfile", "Data/ManageProfiles"): the texts and tooltips
    /// they show and a layout that keeps the name field, list, stats and buttons apart inside their windows.
    /// </summary>
    public static class ProfileAssets
    {
#pragma warning disable 618 // the switchers' language fields are for Unity's (here the Player's) access
        /// <summary>
        /// Returns the switcher typed as Object, after both language entries are filled.
        /// </summary>
        public static Object CreateProfile()
        {
            GUIData_CreateProfile_LanguageSwitcher data = GuiData.Switcher<GUIData_CreateProfile_LanguageSwitcher, GUIData_CreateProfile>();
            // An empty suffix leaves the English texts as written.
            SetCreate(data.english, string.Empty);
            SetCreate(data.german, " (de)");
            return data;
        }

        public static Object ManageProfiles()
        {
            GUIData_ManageProfiles_LanguageSwitcher data = GuiData.Switcher<GUIData_ManageProfiles_LanguageSwitcher, GUIData_ManageProfiles>();
            SetManage(data.english, string.Empty);
            SetManage(data.german, " (de)");
            return data;
        }
#pragma warning restore 618

        /// <summary>A 400 x 200 window: header, name field, then Create and Cancel side by side (buttons show their tooltips).</summary>
        static void SetCreate(GUIData_CreateProfile d, string de)
        {
            d.SkinToUse = DialogAssets.Skin();
            d.Width = 400;
            d.Height = 200;
            // The rectangles are relative to the window. A 20 px margin on each side leaves 400 -
            // 40 = 360 for the header and field, and the two 170 px buttons with a 20 px gap fill
            // the same row: 20 + 170 + 20 + 170 + 20 = 400.
            d.Header = new Rect(20, 20, 360, 30);
            d.TextField = new Rect(20, 70, 360, 30);
            d.CreateButton = new Rect(20, 140, 170, 40);
            d.CancelButton = new Rect(210, 140, 170, 40);
            d.CreateProfile = "Create a new profile" + de;
            // {0} is a format placeholder; CreateProfileDialog.ShowCopy fills it with the copied
            // profile's name through String.Format.
            d.CopyProfile = "Copy the profile {0}" + de;
            d.CreateEnabledTooltip = "Create the profile" + de;
            d.CreateDisabledTooltip = "Type a name for the profile" + de;
            d.CopyEnabledTooltip = "Copy the profile" + de;
            d.CopyDisabledTooltip = "Type a name for the copy" + de;
            d.CancelCreateTooltip = "Cancel" + de;
            d.CancelCopyTooltip = "Cancel" + de;
        }

        /// <summary>A 640 x 420 window: the list on the left with Create New and Load under it, the stats on the right with Copy and Delete.</summary>
        static void SetManage(GUIData_ManageProfiles d, string de)
        {
            // The window size, 640 x 420, is what the rectangles below are laid out against.
            d.window.Position = GuiData.Centered(640, 420);
            d.window.Content = new GUIContent(string.Empty);
            Set(d.header, 20, 20, 500, 30, "Profiles" + de);
            Set(d.closeButton, 540, 20, 80, 30, "Close" + de);
            Set(d.profileListBackground, 20, 60, 280, 280, string.Empty);
            // The list sits 10 px inside its background (20,60 to 300,340). Its content is 240
            // wide, 20 px narrower than the 260 px view.
            d.profileList.Position = GuiData.At(30, 70, 260, 260);
            d.profileList.ContentPosition = GuiData.At(0, 0, 240, 260);
            d.profileList.AutoResize = true;
            d.profileList.VerticalScrollbarStyle.Style = "verticalscrollbar";
            d.profileList.HorizontalScrollbarStyle.Style = "horizontalscrollbar";
            // At 26 px a row, 260 / 26 = 10 items fill the list view's height.
            d.ListItemHeight = 26;
            // Create New spans 30 to 155 and Load spans 165 to 290, with a 10 px gap, both under
            // the list background.
            Set(d.createNewButton, 30, 350, 125, 40, "Create New" + de);
            d.loadButton.Position = GuiData.At(165, 350, 125, 40);
            d.loadButton.Content = new GUIContent("Load" + de);
            Set(d.profileViewBackground, 320, 60, 300, 280, string.Empty);
            Set(d.profileViewHeader, 330, 70, 280, 30, string.Empty);
            // The label box holds two lines split by "\n". The suffix lands only after the second
            // line. The values box at x 500 stands beside the labels at the same height.
            Set(d.profileViewLabels, 330, 110, 160, 60, "Completed levels\nPickups found" + de);
            Set(d.profileViewValues, 500, 110, 110, 60, string.Empty);
            Set(d.copyButton, 330, 350, 135, 40, "Copy" + de);
            d.deleteButton.Position = GuiData.At(475, 350, 135, 40);
            d.deleteButton.Content = new GUIContent("Delete" + de);
            d.standardListItem.Style = "label";
            d.loadedListItem.Style = "box";
            d.profileLimitReached = "There are 20 profiles, no more fit. Delete one first." + de;
            d.profileLimitReachedOK = "OK" + de;
            d.confirmDelete = "Delete the profile {0}?" + de;
            d.confirmYes = "Yes" + de;
            d.confirmNo = "No" + de;
        }

        /// <summary>
        /// Gives a widget its position from GuiData.At and a new content built from text. An empty
        /// text yields an empty content.
        /// </summary>
        static void Set(GUIBaseSetup setup, float x, float y, float width, float height, string text)
        {
            setup.Position = GuiData.At(x, y, width, height);
            setup.Content = new GUIContent(text);
        }
    }
}

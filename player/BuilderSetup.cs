/*
 * Builds the ship builder's scene objects and inspector data in code, together with the
 * per-language data of its dialogs, key binding window and tutorials. Create makes an inactive
 * root far below the level, hangs the controller, background, light and camera position under it,
 * fills the ShipBuilder's fields from the helpers below, and activates the root last. Every
 * language switcher passes through Each, which runs one setter on the english data and then on the
 * german data, the german texts getting " (de)" appended. Tutorial<T> takes its step texts from
 * TutorialMessages by type and field name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The ship builder (Ship-O-Matic) of a level: the objects and inspector values of the ShipBuilder prefab that the main
    /// menu and the levels with repair pods hold. The scene must drive EvtWidgetManager (the main menu does, a level has an
    /// EvtWidgetManagerComponent).
    /// </summary>
    public static class BuilderSetup
    {
        /// <summary>Where the builder lies, away from the level: the grid is its XY plane, seen from CameraDistance in front.</summary>
        static readonly Vector3 Position = new Vector3(0, -5000, 0);

        /// <summary>A cell (2 units) is 32 pixels of a 768 pixel high screen at the camera's 60° field of view.</summary>
        const float CameraDistance = 41.569f;

        /// <summary>
        /// Creates the ship builder in the current level, and the main camera if the scene has none.
        /// </summary>
        public static ShipBuilder Create()
        {
            // Only a scene without a main camera gets one, so the main menu or a level frame that
            // already made its camera keeps it.
            if (Camera.main == null)
            {
                Levels.Camera();
            }

            GameObject root = new GameObject("ShipBuilder");
            // The root stays inactive while it is filled: Unity runs no Awake or OnEnable on
            // components of an inactive object, so the ShipBuilder and its children only wake at
            // the activation at the end, with every field below already set.
            root.active = false;
            root.transform.position = Position;

            // Child sets the parent before the local position, so every offset here is measured
            // from the root at Position, not from the world origin.
            ShipBuilderController controller = Child(root, "Controller", Vector3.zero).AddComponent<ShipBuilderController>();
            controller.AttachEffect = Effect("AttachEffect");
            controller.DeleteEffect = Effect("DeleteEffect");
            controller.SnapSlotGlowEffect = Effect("SnapSlotGlowEffect");
            controller.SnapGlowZOffset = -1;

            // The grid is the root's XY plane and the camera looks along +Z from negative Z, so z
            // = 20 puts the background behind the grid.
            GameObject background = Child(root, "BackgroundPlane", new Vector3(0, 0, 20));
            background.AddComponent<MeshFilter>();

            // At z = -20 the light sits between the grid and the camera position at -41.569.
            GameObject previewLight = Child(root, "PreviewLight", new Vector3(0, 0, -20));

            ShipBuilder builder = root.AddComponent<ShipBuilder>();
            builder.Controller = controller;
            // Worked number: 2 × 41.569 × tan 30° ≈ 48 units of visible height, which is 24 cells
            // of 2 units, and 768 / 24 gives 32 pixels per cell.
            builder.CameraPosition = Child(root, "CameraPosition", new Vector3(0, 0, -CameraDistance)).transform;
            builder.BackgroundPlane = background.AddComponent<MeshRenderer>();
            builder.Lights = new Light[] { previewLight.AddComponent<Light>() };
            builder.ConfirmSound = Levels.Sound("ConfirmSound", root.transform);
            builder.CancelSound = Levels.Sound("CancelSound", root.transform);
            builder.SelectSound = Levels.Sound("SelectSound", root.transform);
            builder.GuiSetup = GuiSetup(root);
            builder.Skin = GuiData.Skin("ShipBuilderSkin", "modules", "header", "Selected", "ModuleCount", "ModuleCountDisabled");
            // The top padding of 30 leaves room above the module buttons inside the left box,
            // while the sides and bottom keep 8.
            builder.Skin.FindStyle("modules").padding = new RectOffset(8, 8, 30, 8);
            builder.StringsLS = GuiData.Switcher<ShipBuilderStrings_LanguageSwitcher, ShipBuilderStrings>();
            builder.SaveLoadDialogLS = SaveLoadDialog();
            builder.HelpScreenLS = HelpScreen();
            builder.ModuleMapperLS = ModuleMapper();
            // Each tooltip gets its own TooltipSettings from a separate call, so changing one does
            // not change the others.
            builder.TooltipGridModules = Tooltip();
            builder.TooltipGUIModules = Tooltip();
            builder.TooltipToolbar = Tooltip();

            // Activating the root wakes all its components at once; the builder is returned only
            // after that, already awake.
            root.active = true;
            return builder;
        }

        /// <summary>What each step of a tutorial asks of the player, by the tutorial's type and the step's message field.</summary>
        static readonly Dictionary<string, string> TutorialMessages = new Dictionary<string, string>
        {
            { "Tutorial1.Step1Message", "This ship is not symmetrical: its top and bottom differ. So a part must be turned the right way before it goes on." },
            { "Tutorial1.Step2aMessage", "Take the Y beam: click its highlighted button in the parts on the left." },
            { "Tutorial1.Step2bMessage", "Turn the Y beam with the right mouse button until it lies like the outline on the grid." },
            { "Tutorial1.Step2cMessage", "Now drop it on the outline with a left click, where it snaps to the ship." },
            { "Tutorial1.Step3Message", "Well done. A part you add next to the ship turns itself to fit where it snaps." },
            { "Tutorial1.Step4Message", "Take the straight beam (its button is highlighted) and drop it on the outline beside the Y beam." },
            { "Tutorial1.Step5Message", "The beam snapped into place. A part snaps to the slot it fits nearest, even when that is the wrong one." },
            { "Tutorial1.Step6Message", "When a part went on wrong, click Undo at the top to take your last change back." },
            { "Tutorial1.Step7Message", "Your ship is ready. Click Exit at the top right to leave the Ship-O-Matic." },
            { "Tutorial3.Step1Message", "Let's put a medium rocket on this ship, and give it a key." },
            { "Tutorial3.Step2Message", "Take the medium rocket (its button is highlighted) and drop it on the outline under the ship." },
            { "Tutorial3.Step3Message", "A rocket fires at its own key. Press the key you want for this rocket." },
            { "Tutorial3.Step4Message", "In flight the rocket pushes while you hold its key down." },
            { "Tutorial3.Step5Message", "Click Exit at the top right to fly your ship." },
        };

        /// <summary>A tutorial script as a repair pod holds it: what each step asks, shown at the bottom right.</summary>
        public static ITutorialScript_LanguageSwitcher Tutorial<T>() where T : ITutorialScript, new()
        {
            // The setter runs twice, on the english and the german instance of T, so each message
            // field ends up set in both languages.
            return Each(GuiData.Switcher<ITutorialScript_LanguageSwitcher, T>(), (T tutorial, string de) =>
            {
                // Type.GetFields with no flags sees only public fields, so a message or window
                // position field that is not public keeps its value.
                foreach (FieldInfo field in typeof(T).GetFields())
                {
                    string message;
                    // Example: Tutorial1's field Step2aMessage looks up "Tutorial1.Step2aMessage";
                    // the german instance gets that text plus " (de)". A field with no entry in
                    // the table keeps the value T gave it.
                    if (TutorialMessages.TryGetValue(typeof(T).Name + "." + field.Name, out message))
                    {
                        field.SetValue(tutorial, message + de);
                    }
                    // The cast yields null for message strings and any other field type, so only
                    // WindowPositions fields are moved.
                    ITutorialScript.WindowPositions position = field.GetValue(tutorial) as ITutorialScript.WindowPositions;
                    if (position != null)
                    {
                        // One rect serves all three aspect ratios: x 600 + width 410 ends at 1010
                        // and y 620 + height 130 ends at 750, the bottom right of the 1024 x 768
                        // GUI space.
                        position.WindowPosition43 = position.WindowPosition1610 = position.WindowPosition169 = new Rect(600, 620, 410, 130);
                    }
                }
            });
        }

        /// <summary>Sets the english and the german data of a language switcher alike.</summary>
        internal static TSwitcher Each<TSwitcher, T>(TSwitcher switcher, Action<T, string> set)
        {
            set((T)typeof(TSwitcher).GetField("english").GetValue(switcher), string.Empty);
            set((T)typeof(TSwitcher).GetField("german").GetValue(switcher), " (de)");
            // The same switcher comes back, so callers can build, fill and assign it in one
            // expression.
            return switcher;
        }

        static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            child.transform.localPosition = localPosition;
            return child;
        }

        /// <summary>
        /// Each call makes a new named asset object through Engine.CreateAsset, so the controller's
        /// three effects are separate objects.
        /// </summary>
        static GameObject Effect(string name)
        {
            return Engine.CreateAsset(() => new GameObject(name));
        }

        /// <summary>The layout of the builder GUI, in the 1024 x 768 GUI coordinates: the toolbar on top, the module box on the left.</summary>
        static ShipBuilderGuiSetup GuiSetup(GameObject root)
        {
            ShipBuilderGuiSetup setup = root.AddComponent<ShipBuilderGuiSetup>();
            // The top panel is 60 high and the left panel starts at y = 60 with height 708, so the
            // two together fill the 768 high screen without overlap.
            setup.TopPanelLayout = Layout("box", 0, 0, 1024, 60);
            setup.LeftPanelLayout = Layout("box", 0, 60, 180, 708);
            // The tool box sits 10 inside the left panel: from x 10 to 170 in a panel 180 wide.
            setup.ToolBoxLayout = Layout("box", 10, 70, 160, 560);
            SBGUIButtons buttons = new SBGUIButtons();
            // The toolbar buttons are 80 wide and step by 85, leaving 5 between them: 10, 95, 180,
            // 265; all are 40 high at y 10 inside the 60 high top panel.
            buttons.NewShipLayout = Layout("button", 10, 10, 80, 40);
            buttons.SaveShipLayout = Layout("button", 95, 10, 80, 40);
            buttons.SaveAsShipLayout = Layout("button", 180, 10, 80, 40);
            buttons.LoadShipLayout = Layout("button", 265, 10, 80, 40);
            // The label is wider (210), so it ends at 560 and the clone toggle starts at 565,
            // keeping the 5 gap.
            buttons.ShipLabelLayout = Layout("label", 350, 10, 210, 40);
            buttons.CloneShipLayout = Layout("toggle", 565, 10, 80, 40);
            buttons.UndoShipLayout = Layout("button", 650, 10, 80, 40);
            buttons.RedoShipLayout = Layout("button", 735, 10, 80, 40);
            buttons.HelpShipLayout = Layout("button", 820, 10, 80, 40);
            // Exit is 100 wide: 905 to 1005, leaving 19 before the right edge of 1024.
            buttons.ExitShipLayout = Layout("button", 905, 10, 100, 40);
            setup.ButtonLayout = buttons;
            return setup;
        }

        static GuiLayoutData Layout(string style, float x, float y, float width, float height)
        {
            GuiLayoutData layout = new GuiLayoutData();
            layout.Style = style;
            layout.Position = new Rect(x, y, width, height);
            return layout;
        }

        /// <summary>The save and load dialog, with the texts its questions format.</summary>
        static GUIData_SaveLoadDialog_LanguageSwitcher SaveLoadDialog()
        {
            return Each(GuiData.Switcher<GUIData_SaveLoadDialog_LanguageSwitcher, GUIData_SaveLoadDialog>(), (GUIData_SaveLoadDialog dialog, string de) =>
            {
                // The {0} in the overwrite and delete questions is the placeholder the dialog
                // formats with the ship's name.
                dialog.ConfirmOverwriteString = "Overwrite the ship '{0}'?" + de;
                dialog.ConfirmDeleteString = "Delete the ship '{0}'?" + de;
                dialog.SaveTitle = "Save your ship" + de;
                dialog.LoadTitle = "Load a ship" + de;
                dialog.SaveTooltip = "Save" + de;
                dialog.SaveDisabledTooltip = "Type a new name to save" + de;
                dialog.LoadTooltip = "Load" + de;
                dialog.LoadDisabledTooltip = "Select a ship you can build" + de;
                dialog.CancelSaveTooltip = dialog.CancelLoadTooltip = "Cancel" + de;
                dialog.DeleteTooltip = "Delete" + de;
                dialog.DeleteDisabledTooltip = "Select a ship of yours to delete" + de;
                dialog.YesString = "Yes" + de;
                dialog.NoString = "No" + de;
                dialog.listButtonOffset = 4;
                // 112 and 84 are the margins that put an 800 x 600 window in the middle of 1024 x
                // 768.
                dialog.window.Position = GuiData.At(112, 84, 800, 600);
                dialog.titleOffset = 10;
                // The list and its background share one rect, and the list's content rect is the
                // same 300 x 520.
                dialog.shipListBackground.Position = dialog.shipList.Position = GuiData.At(20, 50, 300, 520);
                dialog.shipList.AutoResize = true;
                dialog.shipList.ContentPosition = GuiData.At(0, 0, 300, 520);
                // The chained assignment makes the window and the list background share a single
                // GUIContent instance.
                dialog.window.Content = dialog.shipListBackground.Content = new GUIContent();
                dialog.previewArea.Position = GuiData.At(340, 50, 440, 300);
                dialog.shipNameLabel.Position = GuiData.At(340, 370, 440, 30);
                dialog.saveLoadLayout.shipNameField.Position = GuiData.At(340, 410, 440, 30);
                dialog.saveLoadLayout.shipNameField.Content = new GUIContent();
                // The three buttons are 140 wide with 10 between them, at 340, 490 and 640, so the
                // last ends at 780, the right edge of the preview area (340 + 440).
                dialog.saveLoadLayout.saveLoadButton.Position = GuiData.At(340, 530, 140, 40);
                dialog.saveLoadLayout.saveLoadButton.Content = new GUIContent("OK" + de);
                dialog.saveLoadLayout.cancelButton.Position = GuiData.At(490, 530, 140, 40);
                dialog.saveLoadLayout.deleteButton.Position = GuiData.At(640, 530, 140, 40);
            });
        }

        /// <summary>The help screen: three pictures with Next, Previous and Close.</summary>
        static HelpScreenSettings_LanguageSwitcher HelpScreen()
        {
            return Each(GuiData.Switcher<HelpScreenSettings_LanguageSwitcher, HelpScreenSettings>(), (HelpScreenSettings help, string de) =>
            {
                help.TitleString = "Help" + de;
                help.NextString = "Next" + de;
                help.PrevString = "Previous" + de;
                help.CloseString = "Close" + de;
                // Inside the 600 x 450 window the image leaves 20 on each side (20 + 560 + 20),
                // Previous and Next sit at its left and right ends under it, and Close takes the
                // top right corner (560 to 590).
                help.WindowSize.Width = 600;
                help.WindowSize.Height = 450;
                help.Image = new Rect(20, 40, 560, 340);
                help.PreviousButton = new Rect(20, 400, 100, 30);
                help.NextButton = new Rect(480, 400, 100, 30);
                help.CloseButton = new Rect(560, 5, 30, 30);
                help.Images = new Texture[] { Levels.Art("Help1"), Levels.Art("Help2"), Levels.Art("Help3") };
                help.Skin = GuiData.Skin("HelpSkin", "WindowBG", "HeaderDialog", "HelpNext", "HelpNextDisabled", "HelpPrevious", "HelpPreviousDisabled", "ButtonExit");
            });
        }

        /// <summary>The key binding window: a header, the two bindings with their device pictures, Add binding and Close.</summary>
        static ModuleMapperData_LanguageSwitcher ModuleMapper()
        {
            return Each(GuiData.Switcher<ModuleMapperData_LanguageSwitcher, ModuleMapperData>(), (ModuleMapperData mapper, string de) =>
            {
                // All four modes get the same layout in a 300 x 170 window: two rows at y 60 and
                // 95, and the buttons at y 130 ending at 160.
                foreach (ModuleMapperSettingData mode in new[] { mapper.singleHoverMode, mapper.doubleHoverMode, mapper.singleMappingMode, mapper.doubleMappingMode })
                {
                    mode.window.position = new Rect(0, 0, 300, 170);
                    // The hover modes are told apart by comparing the references with the two
                    // hover fields; they show "Bound to", the mapping modes ask for a key or
                    // button.
                    bool hover = mode == mapper.singleHoverMode || mode == mapper.doubleHoverMode;
                    // The window and the header share one GUIContent instance holding the title.
                    mode.window.content = mode.header.content = new GUIContent("Key binding" + de);
                    mode.header.position = new Rect(10, 5, 280, 25);
                    mode.instructions.position = new Rect(10, 30, 280, 25);
                    mode.instructionsText = (hover ? "Bound to" : "Press a key or a gamepad button") + de;
                    mode.image1.content = mode.image2.content = new GUIContent();
                    mode.image1.position = new Rect(10, 60, 30, 30);
                    mode.image2.position = new Rect(10, 95, 30, 30);
                    mode.mappingField1.position = new Rect(45, 60, 160, 30);
                    mode.mappingField2.position = new Rect(45, 95, 160, 30);
                    mode.mappingAnimation1 = new Rect(210, 60, 30, 30);
                    mode.mappingAnimation2 = new Rect(210, 95, 30, 30);
                    mode.addBindingButton.position = new Rect(10, 130, 130, 30);
                    mode.addBindingButton.content = new GUIContent("Add binding" + de);
                    mode.closeButton.position = new Rect(160, 130, 130, 30);
                    mode.closeButton.content = new GUIContent("Close" + de);
                }
                mapper.mappingAnimationFrames.Frames = new[] { Levels.Art("Mapping1", 30, 30), Levels.Art("Mapping2", 30, 30) };
                mapper.mappingNames = ShipAssets.KeyNames();
                mapper.fadeWaitTime = 0.5f;
                mapper.fadeTime = 0.5f;
            });
        }

        static TooltipSettings Tooltip()
        {
            TooltipSettings tooltip = new TooltipSettings();
            // GuiData.Fill runs first, so the width and height set after it override whatever it
            // gave the tooltip.
            GuiData.Fill(tooltip);
            tooltip.WindowWidth = 200;
            tooltip.WindowHeight = 80;
            return tooltip;
        }
    }
}

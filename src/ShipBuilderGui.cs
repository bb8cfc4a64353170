using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen of the ship builder, created by the ShipBuilder for each visit and driven from its Update and OnGUI.
/// It draws the panels, the toolbar (New, Save, Save As, Load, Clone, Undo, Redo, Help, Exit), the ship name and the module
/// box laid out by ShipBuilderGuiSetup, and turns the mouse and keys into ShipBuilderController calls:
/// - a module button takes a module from the box; left click places it (or replaces the modules under it), right click
///   rotates it left (with Shift right), MenuCancel throws it away;
/// - with no module held, left click grabs a module (Shift: its group; Ctrl or the Clone button: a copy);
/// - a placement the controller asks to confirm is applied by a left click or MenuAccept, discarded by a right click or MenuCancel;
/// - Ctrl+Z and Ctrl+Y undo and redo, MenuCancel exits.
/// New and Exit ask whether to save a changed ship. Tutorials and the help screen restrict it with BlockInput and the Disable* flags.
/// </summary>
public class ShipBuilderGui
{
    /// <summary>
    /// The ship builder that owns this screen.
    /// </summary>
    public ShipBuilder shipBuilder;

    /// <summary>
    /// True to ignore all input of the builder screen.
    /// </summary>
    public bool BlockInput;
    public bool DisableHotKeys;
    public bool DisableUndoRedo;
    public bool DisableSaveLoad;
    public bool DisableHoverEffects;
    public bool DisableClone;
    public bool DisableGroupGrab;
    public bool DisableGrab;
    public bool DisableRotate;
    public bool DisableToolbarButtons;
    public bool DisableModuleButtons;

    /// <summary>
    /// Raised when a module is taken from the module box.
    /// </summary>
    public event ModuleSelected OnModuleSelected;

    /// <summary>
    /// Raised when the held modules are rotated.
    /// </summary>
    public event ModulesRotated OnModulesRotated;

    /// <summary>
    /// Raised when the key binding window of a module is closed.
    /// </summary>
    public event Action OnModuleKeyBound;

    private ShipBuilderController controller;
    private ShipBuilderGuiSetup setup;
    private ShipBuilderStrings strings;
    private ITutorialScript tutorial;

    private SaveLoadDialog saveLoadDialog;
    private HelpScreen helpScreen;
    private ModuleMapperWindow moduleMapper;
    private EvtToolGroup moduleBox;
    private EvtToolTip tooltip;
    private Dictionary<string, EvtSelectableToolItem> moduleSelections = new Dictionary<string, EvtSelectableToolItem>();
    private EvtSelectableToolItem exitSelection = new EvtSelectableToolItem();

    /// <summary>
    /// The name of the ship, null until it is saved or loaded.
    /// </summary>
    private string shipName;

    /// <summary>
    /// The ship as it was last saved, loaded or entered; another ship on the grid is unsaved.
    /// </summary>
    private ShipBlueprint savedShip;

    private bool cloneMode;
    private bool confirmPlace;
    private bool confirmReplace;
    private bool askingSave;
    private Action afterSave;
    private bool skipInput;
    private Queue<ShipModuleSB> modulesToBind = new Queue<ShipModuleSB>();
    private bool showGridTooltip;

    /// <summary>
    /// True once the builder has closed this screen.
    /// </summary>
    private bool closed;

    /// <summary>
    /// Creates the screen for the ship the controller has just entered, and starts the tutorial, if any.
    /// </summary>
    public ShipBuilderGui(ShipBuilder shipBuilder, ShipBlueprint ship, ITutorialScript tutorial)
    {
        this.shipBuilder = shipBuilder;
        controller = shipBuilder.Controller;
        setup = shipBuilder.GuiSetup;
        strings = shipBuilder.StringsLS;
        shipName = ship.Name;

        controller.ShowGhostModule = true;
        controller.ShowRealModule = true;
        controller.HideMouseCursor = true;
        controller.OnConfirmPlace += ConfirmPlace;
        controller.OnConfirmReplace += ConfirmReplace;
        controller.OnModuleRequireKeyBinding += ModuleRequiresKeyBinding;

        saveLoadDialog = new SaveLoadDialog();
        saveLoadDialog.Settings = shipBuilder.SaveLoadDialogLS;
        saveLoadDialog.OnShipSaved += ShipSaved;
        saveLoadDialog.OnShipLoaded += ShipLoaded;
        saveLoadDialog.OnCanceled += SaveLoadCanceled;

        helpScreen = new HelpScreen(this);
        helpScreen.Settings = shipBuilder.HelpScreenLS;

        moduleMapper = new ModuleMapperWindow(controller, controller.Grid, shipBuilder.ModuleMapperLS);

        CreateModuleBox();

        tooltip = new EvtToolTip();
        tooltip.Controller = controller;
        tooltip.Grid = controller.Grid;
        tooltip.TooltipGridModules = shipBuilder.TooltipGridModules;
        tooltip.TooltipGUIModules = shipBuilder.TooltipGUIModules;
        tooltip.TooltipToolbar = shipBuilder.TooltipToolbar;

        if (tutorial != null)
        {
            this.tutorial = tutorial;
            tutorial.Controller = controller;
            tutorial.Grid = controller.Grid;
            tutorial.GUI = this;
            tutorial.OnTutorialDone += TutorialDone;
            tutorial.Initialize();
        }

        savedShip = controller.GetCurrentBlueprint();
    }

    /// <summary>
    /// Gets the highlight of the module button of that module name.
    /// </summary>
    public EvtSelectableToolItem GetModuleButton(string moduleName)
    {
        EvtSelectableToolItem selection;
        if (!moduleSelections.TryGetValue(moduleName, out selection))
        {
            selection = new EvtSelectableToolItem();
            moduleSelections.Add(moduleName, selection);
        }

        return selection;
    }

    /// <summary>
    /// Gets the highlight of the Exit button.
    /// </summary>
    public EvtSelectableToolItem GetExitButton()
    {
        return exitSelection;
    }

    /// <summary>
    /// Ends the tutorial, closes the windows and takes the built ship off the grid.
    /// </summary>
    public ShipBlueprint Close()
    {
        closed = true;
        TutorialDone();

        if (saveLoadDialog.InUse)
        {
            saveLoadDialog.Hide();
        }
        moduleMapper.AbortMapping();

        foreach (EvtToolItem item in moduleBox.Grid.Items)
        {
            item.Cleanup();
        }

        controller.OnConfirmPlace -= ConfirmPlace;
        controller.OnConfirmReplace -= ConfirmReplace;
        controller.OnModuleRequireKeyBinding -= ModuleRequiresKeyBinding;

        ShipBlueprint blueprint = controller.ExitShipBuilder();
        blueprint.Name = shipName;
        blueprint.Saved = EqualityComparer<ShipBlueprint>.Default.Equals(blueprint, savedShip);

        return blueprint;
    }

    /// <summary>
    /// Per frame: updates the windows and the tutorial, and handles the mouse and the keys.
    /// </summary>
    public void Update()
    {
        Cursor.Position = new Point(Input.mousePosition);
        Point position = Cursor.Position;

        // The tutorial first: a module it undoes (a rocket put at the wrong place, still without key) is gone before the
        // key binding window looks at the module under the cursor.
        if (tutorial != null)
        {
            tutorial.Update();
        }
        moduleBox.Update();
        saveLoadDialog.Update();
        helpScreen.Update();
        moduleMapper.Update();

        if (!moduleMapper.IsMapping && modulesToBind.Count > 0)
        {
            moduleMapper.ChangeModuleMapping(modulesToBind.Dequeue(), KeyBindingDone);
        }

        if (!controller.HasModulesSelected)
        {
            Cursor.Visible = true;
        }

        bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        bool control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        bool clone = !DisableClone && (cloneMode || control);
        bool group = !DisableGroupGrab && shift;
        Cursor.CursorType = clone ? (group ? Cursor.Type.GroupClone : Cursor.Type.Clone) : (group ? Cursor.Type.Group : Cursor.Type.Normal);

        showGridTooltip = false;

        if (skipInput)
        {
            skipInput = false;
            return;
        }

        if (!InputAllowed)
        {
            return;
        }

        bool overGui = IsOverGui(position);

        if (confirmPlace || confirmReplace)
        {
            HandleConfirm(overGui);
        }
        else if (controller.HasModulesSelected)
        {
            HandleHeldModules(position, overGui, shift);
        }
        else
        {
            HandleGrid(position, overGui, clone, group, control);
        }
    }

    /// <summary>
    /// Draws the screen: panels, toolbar, ship name, module box and tooltips.
    /// </summary>
    public void OnGUI()
    {
        GUI.skin = shipBuilder.Skin;
        GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / EvtWidgetManager.Width, Screen.height / EvtWidgetManager.Height, 1f));

        bool input = InputAllowed && !confirmPlace && !confirmReplace;
        bool toolbar = input && !DisableToolbarButtons && !controller.HasModulesSelected;
        SBGUIButtons buttons = setup.ButtonLayout;

        GUI.Box(setup.TopPanelLayout.Position, strings.ToolsBox, setup.TopPanelLayout.Style);
        GUI.Box(setup.LeftPanelLayout.Position, GUIContent.none, setup.LeftPanelLayout.Style);
        GUI.Label(buttons.ShipLabelLayout.Position, shipName ?? string.Empty, buttons.ShipLabelLayout.Style);

        if (Button(buttons.NewShipLayout, strings.NewShip, toolbar))
        {
            AskSave(NewShip);
        }
        if (Button(buttons.SaveShipLayout, strings.SaveShip, toolbar && !DisableSaveLoad))
        {
            Save();
        }
        if (Button(buttons.SaveAsShipLayout, strings.SaveShipAs, toolbar && !DisableSaveLoad))
        {
            SaveAs();
        }
        if (Button(buttons.LoadShipLayout, strings.LoadShip, toolbar && !DisableSaveLoad))
        {
            saveLoadDialog.ShowLoadDialog(shipBuilder);
        }

        GUI.enabled = toolbar && !DisableClone;
        cloneMode = GUI.Toggle(buttons.CloneShipLayout.Position, cloneMode && !DisableClone, strings.Clone, buttons.CloneShipLayout.Style);
        GUI.enabled = true;

        if (Button(buttons.UndoShipLayout, strings.Undo, toolbar && !DisableUndoRedo && controller.CanUndo()))
        {
            controller.Undo();
        }
        if (Button(buttons.RedoShipLayout, strings.Redo, toolbar && !DisableUndoRedo && controller.CanRedo()))
        {
            controller.Redo();
        }
        if (Button(buttons.HelpShipLayout, strings.Help, toolbar))
        {
            helpScreen.Show();
        }
        if (Button(buttons.ExitShipLayout, strings.Exit, input && !controller.HasModulesSelected))
        {
            AskSave(Exit);
            if (closed)
            {
                // The builder has handed the ship back (and the caller may have changed the parts mode): draw no more
                GUI.matrix = Matrix4x4.identity;
                return;
            }
        }
        DrawSelection(exitSelection, buttons.ExitShipLayout.Position);

        GUI.enabled = input && !DisableModuleButtons;
        moduleBox.position = setup.ToolBoxLayout.Position;
        moduleBox.UpdateGUI();
        GUI.enabled = true;

        // The tooltip of the module under the mouse: "1:" grid position ";" text
        ShipModuleSB hovered = showGridTooltip && !controller.HasModulesSelected ? controller.GetModule(Cursor.Position) : null;
        if (hovered != null && !hovered.IsCabin && GUI.tooltip.Length == 0)
        {
            GUI.tooltip = "1:" + hovered.AttachedCell.GridPosition + ";" + hovered.TooltipText;
        }
        tooltip.UpdateGUI();

        GUI.matrix = Matrix4x4.identity;
    }

    /// <summary>
    /// Gets whether the builder takes input: not blocked, and no dialog or key binding open.
    /// </summary>
    private bool InputAllowed
    {
        get { return !BlockInput && !askingSave && !saveLoadDialog.InUse && !moduleMapper.IsMapping; }
    }

    #region Input

    /// <summary>
    /// The held modules follow the mouse; they are placed, rotated or thrown away.
    /// Over a module on the grid they replace it, over an empty cell they are placed.
    /// </summary>
    private void HandleHeldModules(Point position, bool overGui, bool shift)
    {
        bool replaceMode = controller.GetModule(position) != null;
        if (replaceMode)
        {
            controller.MoveToReplace(position);
        }
        else
        {
            controller.MoveToNormal(position);
        }

        if (!DisableRotate && Input.GetMouseButtonDown(1))
        {
            if (replaceMode)
            {
                controller.RotateReplace(position, !shift);
            }
            else
            {
                controller.RotateNormal(position, !shift);
            }

            if (OnModulesRotated != null)
            {
                OnModulesRotated(controller.GetModules());
            }
        }
        else if (!overGui && Input.GetMouseButtonDown(0))
        {
            if (replaceMode)
            {
                controller.Replace(position);
            }
            else
            {
                controller.Place(position);
            }
        }
        else if (!DisableHotKeys && Input.GetButtonDown("MenuCancel"))
        {
            controller.DiscardSelection(true);
        }
    }

    /// <summary>
    /// With no module held: shows what a click would take, grabs or clones, and handles the hot keys.
    /// </summary>
    private void HandleGrid(Point position, bool overGui, bool clone, bool group, bool control)
    {
        showGridTooltip = !overGui && !DisableHoverEffects;

        if (!DisableHoverEffects)
        {
            if (clone && group)
            {
                controller.ShowGroupCloneEffect(position);
            }
            else if (clone)
            {
                controller.ShowSingleCloneEffect(position);
            }
            else if (group)
            {
                controller.ShowGroupGrabEffect(position);
            }
            else
            {
                controller.ShowSingleGrabEffect(position);
            }
        }

        if (!overGui && Input.GetMouseButtonDown(0))
        {
            if (clone)
            {
                if (group)
                {
                    controller.CloneGroup(position);
                }
                else
                {
                    controller.Clone(position);
                }
                cloneMode = false;
            }
            else if (group)
            {
                controller.GrabGroup(position);
            }
            else if (!DisableGrab)
            {
                controller.GrabSingle(position);
            }
        }
        else if (!DisableHotKeys)
        {
            if (control && Input.GetKeyDown(KeyCode.Z) && !DisableUndoRedo)
            {
                controller.Undo();
            }
            else if (control && Input.GetKeyDown(KeyCode.Y) && !DisableUndoRedo)
            {
                controller.Redo();
            }
            else if (Input.GetButtonDown("MenuCancel"))
            {
                AskSave(Exit);
            }
        }
    }

    /// <summary>
    /// Answers the controller's question whether a placement or replacement that is only partly possible is wanted.
    /// </summary>
    private void HandleConfirm(bool overGui)
    {
        if ((!overGui && Input.GetMouseButtonDown(0)) || Input.GetButtonDown("MenuAccept"))
        {
            if (confirmPlace)
            {
                confirmPlace = false;
                controller.ApplyPlace();
            }
            else
            {
                confirmReplace = false;
                controller.ApplyReplace();
            }
        }
        else if (Input.GetMouseButtonDown(1) || Input.GetButtonDown("MenuCancel"))
        {
            if (confirmPlace)
            {
                confirmPlace = false;
                controller.DiscardPlace();
            }
            else
            {
                confirmReplace = false;
                controller.DiscardReplace();
            }
        }
    }

    /// <summary>
    /// Checks whether a screen position lies on the panels of the screen or on a tutorial message.
    /// </summary>
    private bool IsOverGui(Point position)
    {
        Vector2 p = new Vector2(position.x * EvtWidgetManager.Width / Screen.width, (Screen.height - position.y) * EvtWidgetManager.Height / Screen.height);

        return setup.TopPanelLayout.Position.Contains(p) ||
            setup.LeftPanelLayout.Position.Contains(p) ||
            setup.ToolBoxLayout.Position.Contains(p) ||
            TutorialMessage.Contains(p);
    }

    #endregion Input

    #region Module box

    /// <summary>
    /// Fills the module box with a button for each module of the current parts mode.
    /// </summary>
    private void CreateModuleBox()
    {
        GUISkin skin = shipBuilder.Skin;

        moduleBox = new EvtToolGroup();
        moduleBox.Header.content = new GUIContent(strings.ModulesBox);

        foreach (ShipBuilderModuleTracker.Module module in controller.ModuleTracker.GetModuleList())
        {
            ModuleButton button = new ModuleButton(module, GetModuleButton(module.ShipModule.Blueprint.Name));
            button.TextOverlayStyle = skin.FindStyle("ModuleCount");
            button.TextOverlayStyleDisabled = skin.FindStyle("ModuleCountDisabled");
            button.Pressed += ModulePressed;

            moduleBox.Grid.Items.Add(button);
        }
    }

    /// <summary>
    /// Takes a module from the box, in place of the held ones.
    /// </summary>
    private void ModulePressed(IEvtWidget sender)
    {
        if (!InputAllowed || confirmPlace || confirmReplace || DisableModuleButtons)
        {
            return;
        }

        ShipModuleSB module = ((EvtToolItem)sender).Module.ShipModule;
        if (controller.ModuleTracker.GetExpectedCount(module) <= 0)
        {
            return;
        }

        if (controller.HasModulesSelected)
        {
            controller.DiscardSelection(false);
        }

        controller.Clone(module);

        if (OnModuleSelected != null)
        {
            OnModuleSelected(module.Blueprint.Name);
        }
    }

    /// <summary>
    /// Draws the highlight of a button when it is turned on.
    /// </summary>
    private static void DrawSelection(EvtSelectableToolItem selection, Rect position)
    {
        if (selection.SelectionVisible)
        {
            GUI.Box(position, GUIContent.none, "Selected");
        }
    }

    #endregion Module box

    #region Controller events

    private void ConfirmPlace()
    {
        confirmPlace = true;
    }

    private void ConfirmReplace()
    {
        confirmReplace = true;
    }

    /// <summary>
    /// Opens the key binding window for the module; modules that need it at the same time wait their turn.
    /// </summary>
    private void ModuleRequiresKeyBinding(ShipModuleSB module)
    {
        if (moduleMapper.IsMapping)
        {
            modulesToBind.Enqueue(module);
        }
        else
        {
            moduleMapper.ChangeModuleMapping(module, KeyBindingDone);
        }
    }

    private void KeyBindingDone()
    {
        skipInput = true;

        if (OnModuleKeyBound != null)
        {
            OnModuleKeyBound();
        }
    }

    #endregion Controller events

    #region Toolbar

    /// <summary>
    /// Runs the action, first asking whether to save the ship if it has changed since it was last saved.
    /// </summary>
    private void AskSave(Action action)
    {
        if (DisableSaveLoad || EqualityComparer<ShipBlueprint>.Default.Equals(controller.GetCurrentBlueprint(), savedShip))
        {
            action();
            return;
        }

        afterSave = action;
        askingSave = true;
        GUIDialogs.ConfirmDialog.Show(SaveQuestionAnswered, strings.AskSaveShipText, strings.AskSaveShipYes, strings.AskSaveShipNo, strings.AskSaveShipCancel,
            shipBuilder.ConfirmSound, shipBuilder.ConfirmSound, shipBuilder.CancelSound);
    }

    private void SaveQuestionAnswered(ConfirmDialog.Result result)
    {
        askingSave = false;
        skipInput = true;

        if (result == ConfirmDialog.Result.Yes)
        {
            Save();
        }
        else if (result == ConfirmDialog.Result.No)
        {
            RunAfterSave();
        }
        else
        {
            afterSave = null;
        }
    }

    private void RunAfterSave()
    {
        Action action = afterSave;
        afterSave = null;

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Saves the ship under its name; a ship without a name, or a read-only one, goes to Save As.
    /// </summary>
    private void Save()
    {
        if (shipName == null || ShipBlueprint.IsReadOnly(shipName))
        {
            SaveAs();
            return;
        }

        ShipBlueprint blueprint = controller.GetCurrentBlueprint().Clone();
        blueprint.Name = shipName;
        ShipBlueprint.SaveShip(blueprint);
        shipBuilder.ConfirmSound.Play();

        ShipSaved(shipName);
    }

    private void SaveAs()
    {
        saveLoadDialog.ShowSaveDialog(shipBuilder, controller.GetCurrentBlueprint().Clone());
    }

    private void ShipSaved(string name)
    {
        shipName = name;
        savedShip = controller.GetCurrentBlueprint();
        skipInput = true;

        RunAfterSave();
    }

    private void ShipLoaded(ShipBlueprint blueprint)
    {
        controller.ReplaceCurrentShip(blueprint, false);
        shipName = blueprint.Name;
        savedShip = controller.GetCurrentBlueprint();
        skipInput = true;
    }

    private void SaveLoadCanceled()
    {
        afterSave = null;
        skipInput = true;
    }

    /// <summary>
    /// Replaces the ship by its bare cabin.
    /// </summary>
    private void NewShip()
    {
        controller.ReplaceCurrentShip(ShipBlueprint.CreateFromScratch(controller.Grid.cabin.Blueprint), false);
        shipName = null;
        savedShip = controller.GetCurrentBlueprint();
    }

    private void Exit()
    {
        shipBuilder.ExitBuilderMode();
    }

    private static bool Button(GuiLayoutData layout, string text, bool enabled)
    {
        GUI.enabled = enabled;
        bool pressed = GUI.Button(layout.Position, text, layout.Style);
        GUI.enabled = true;

        return pressed;
    }

    #endregion Toolbar

    /// <summary>
    /// Ends the tutorial, when it says it is done or when the builder closes.
    /// </summary>
    private void TutorialDone()
    {
        if (tutorial == null)
        {
            return;
        }

        ITutorialScript done = tutorial;
        tutorial = null;
        done.OnTutorialDone -= TutorialDone;
        done.Cleanup();
    }

    /// <summary>
    /// A module button of the module box that draws its highlight over itself.
    /// </summary>
    private class ModuleButton : EvtToolItem
    {
        private EvtSelectableToolItem selection;

        public ModuleButton(ShipBuilderModuleTracker.Module module, EvtSelectableToolItem selection)
            : base(module)
        {
            this.selection = selection;
        }

        public override void UpdateGUI()
        {
            base.UpdateGUI();
            DrawSelection(selection, position);
        }
    }
}

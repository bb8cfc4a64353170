/*
 * Runs a modal dialog that saves a ship blueprint into, or loads one from, the list of stored
 * ships, and shows a rendered preview of the selected ship. Settings must be assigned first,
 * because its setter builds every widget. ShowSaveDialog or ShowLoadDialog then fills the list,
 * creates a preview camera and adds the window. While the dialog is in use, Update must run every
 * frame to re-apply the layout and read the accept and cancel buttons. Selection, the name field
 * and the shared confirmation dialogs lead to Save, Load, Cancel or DeleteShip, and each path that
 * ends the dialog runs CloseDialog, which tears the window, list and camera down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveLoadDialog
{
    public enum DialogMode
    {
        Save,
        Load
    }

    public event ShipLoaded OnShipLoaded;

    public event Action<string> OnShipSaved;

    public event Action OnCanceled;

    private GUIData_SaveLoadDialog settings;

    /// <summary>
    /// Ships are rendered into the preview texture at the world origin.
    /// </summary>
    private static readonly Vector3 previewShipPosition = new Vector3(0f, 0f, 0f);

    private ShipBlueprint shipToSave;

    private Dictionary<EvtToggle, ListItem> listItems = new Dictionary<EvtToggle, ListItem>();

    /// <summary>
    /// The list entry whose blueprint is the target: the one to overwrite in save mode, or the one
    /// to load in load mode. It is null when the typed name matches no entry.
    /// </summary>
    private ListItem selectedItem;

    private EvtToggle lastSelcted;

    private DialogMode status;

    private ShipBuilder shipBuilder;

    private GameObject previewCamera;

    private RenderTexture previewRenderTexture;

    /// <summary>
    /// True only in load mode, where ships the profile cannot afford are listed but disabled.
    /// </summary>
    private bool markNonAffordable = false;
    /// <summary>
    /// When it has a name, ShowGUI preselects the list entry with that name. Both Show methods set
    /// it to null.
    /// </summary>
    private ShipBlueprint autoSelect = null;

    /// <summary>Force the next frame not to be dispatched to the input system.</summary>
    private bool skipInputNextFrame = false;

    /// <summary>If its currently showing the confirm overwrite dialog.</summary>
    private bool confirmDialogVisible = false;

    /// <summary>A lock flag incase of load/save spam.</summary>
    private bool inUse = false;

    #region GUI
    private EvtWindow guiWindow;

    private EvtLabel guiHeading;

    private EvtLabel guiShipListBackground;

    private EvtScrollview guiShipList;

    private EvtLabel guiPreviewArea;

    private EvtLabel guiShipNameFieldLabel;

    private EvtTextField guiShipNameField;

    private EvtButton guiSaveLoadButton;

    private EvtButton guiCancelButton;

    private EvtButton guiDeleteButton;

    private SetFocusHelper guiSetFocus;

    private EvtButton guiEditorSaveLoadButton;

    #endregion GUI

    public bool InUse
    {
        get
        {
            return inUse;
        }
    }

    /// <summary>
    /// Assigning settings rebuilds every widget through SetupGUI, so this must be set before either
    /// Show method is called.
    /// </summary>
    public GUIData_SaveLoadDialog Settings
    {
        get
        {
            return settings;
        }

        set
        {
            settings = value;
            SetupGUI();
        }
    }

    /// <summary>
    /// Save mode needs a blueprint to write, so a null one is rejected before any state changes.
    /// </summary>
    public void ShowSaveDialog(ShipBuilder shipBuilder, ShipBlueprint blueprint)
    {
        if (blueprint == null)
        {
            throw new System.ArgumentNullException("blueprint");
        }

        this.shipBuilder = shipBuilder;
        autoSelect = null;
        shipToSave = blueprint;
        status = DialogMode.Save;
        markNonAffordable = false;

        ShowGUI();
    }

    public void ShowLoadDialog(ShipBuilder shipBuilder)
    {
        this.shipBuilder = shipBuilder;
        autoSelect = null;
        shipToSave = null;
        status = DialogMode.Load;
        markNonAffordable = true;

        ShowGUI();
    }

    /// <summary>
    /// If an overwrite, delete or ship-limit prompt is up, both shared dialogs are hidden before
    /// this window closes.
    /// </summary>
    public void Hide()
    {
        if (confirmDialogVisible)
        {
            GUIDialogs.ConfirmDialog.Hide();
            GUIDialogs.MessageDialog.Hide();
        }
        CloseDialog();
    }

    /// <summary>
    /// Does nothing when closed. Layout is refreshed before input is read, so button states reflect
    /// the current frame.
    /// </summary>
    public void Update()
    {
        if (!inUse)
        {
            return;
        }

        UpdateGUI();
        HandleInput();
    }

    /// <summary>
    /// While a confirmation is open, each frame sets the skip flag, so the first frame after it
    /// closes is skipped too. A MenuAccept or MenuCancel press that the confirmation dialog handled
    /// is then not also taken here as save, load or cancel. The Backspace check stops a cancel
    /// while Backspace is held, in case it is bound to MenuCancel and is being used to edit the
    /// name.
    /// </summary>
    private void HandleInput()
    {
        if (confirmDialogVisible)
        {
            skipInputNextFrame = true;
            return;
        }

        if (skipInputNextFrame)
        {
            skipInputNextFrame = false;
            return;
        }

        if (guiSaveLoadButton.buttonEnabled && Input.GetButtonDown("MenuAccept"))
        {
            shipBuilder.ConfirmSound.Play();
            if (status == DialogMode.Save)
            {
                Save();
            }
            else
            {
                Load();
            }
        }
        else if (Input.GetButtonDown("MenuCancel") && !Input.GetKeyDown(KeyCode.Backspace))
        {
            shipBuilder.CancelSound.Play();
            Cancel();
        }
    }

    /// <summary>
    /// The list is filled before the window is added and the selection is made, because
    /// SelectListButton looks entries up in listItems. The save/load button starts disabled.
    /// Selecting nothing leaves it disabled in save mode until a name is typed, and in load mode
    /// until a ship is picked. Global tooltips stay off while the dialog is open and are turned
    /// back on in CloseDialog.
    /// </summary>
    private void ShowGUI()
    {
        inUse = true;

        SetupCamera();

        switch (status)
        {
            case DialogMode.Save:
                PrepareBlueprintsForSaving();
                guiHeading.content = new GUIContent(settings.SaveTitle);
                break;
            case DialogMode.Load:
                PrepareBlueprintsForLoading();
                guiHeading.content = new GUIContent(settings.LoadTitle);
                break;
            default:
                throw new System.Exception("Invalid enum value");
        }


        SetLoadAndBrowseEnabled(false);
        EvtToolTip.Disable = true;

        EvtWidgetManager.AddWidget(guiWindow);
        guiWindow.SetFocus();
        if (autoSelect != null)
        {
            bool found = false;
            foreach (var item in listItems)
            {
                if (item.Value.Blueprint.Name == autoSelect.Name)
                {
                    SelectListButton(item.Key, true);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                SelectListButton(null, true);
            }
        }
        else
        {
            SelectListButton(null, true);
        }

        UpdateTooltip();
    }

    private void SetupCamera()
    {
        // The camera is disabled so Unity does not render it every frame; it is used only as the
        // camera handed to ShipPreview.RenderShipPreview. A clear background lets the preview
        // texture stay transparent around the ship.
        previewCamera = new GameObject("SaveLoadDialogPreviewCamera");
        Camera camera = previewCamera.AddComponent(typeof(Camera)) as Camera;
        camera.enabled = false;
        camera.orthographic = true;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = Color.clear;
    }

    /// <summary>
    /// The name field is made read-only so the name in the prompt cannot change before the answer
    /// arrives. The window is sent back so the prompt draws in front of it.
    /// </summary>
    private void ShowConfirmDialog()
    {
        confirmDialogVisible = true;
        guiShipNameField.readOnly = true;
        guiWindow.MoveToBack();
        GUIDialogs.ConfirmDialog.Show(OverwriteResult, string.Format(settings.ConfirmOverwriteString, guiShipNameField.text), settings.YesString, settings.NoString);
    }

    private void ShowDeleteConfirmDialog()
    {
        confirmDialogVisible = true;
        guiShipNameField.readOnly = true;
        GUIDialogs.ConfirmDialog.Show(DeleteConfirmResult, string.Format(settings.ConfirmDeleteString, guiShipNameField.text), settings.YesString, settings.NoString);
    }

    /// <summary>
    /// On OK, SaveShip closes the whole dialog, and that also resets the confirmation state. On No,
    /// only the confirmation state is reset and the dialog stays open.
    /// </summary>
    private void OverwriteResult(ConfirmDialog.Result result)
    {
        if (result == ConfirmDialog.Result.OK)
        {
            SaveShip();
            shipBuilder.ConfirmSound.Play();
        }
        else
        {
            shipBuilder.CancelSound.Play();
            ConfirmDialogClosed();
        }
    }

    private void DeleteConfirmResult(ConfirmDialog.Result result)
    {
        if (result == ConfirmDialog.Result.OK)
        {
            shipBuilder.ConfirmSound.Play();
            DeleteShip();
        }
        else
        {
            shipBuilder.CancelSound.Play();
        }
        ConfirmDialogClosed();
    }

    private void SaveLoadButtonPressed(IEvtWidget sender)
    {
        if (confirmDialogVisible)
        {
            return;
        }

        shipBuilder.ConfirmSound.Play();
        if (status == DialogMode.Save)
        {
            Save();
        }
        else
        {
            Load();
        }
    }

    /// <summary>
    /// Exists only in the editor. Save mode writes the blueprint to a .ship file named after the
    /// typed text, in a SpecialShips folder under the current directory, and creates the folder if
    /// needed. Load mode with no list selection loads a ShipAsset with the typed name from the
    /// project's assets and converts it with LoadVRShip. Load mode with a selection loads nothing.
    /// Every case closes the dialog.
    /// </summary>
    private void EditorSaveLoadButtonPressed(IEvtWidget sender)
    {
        if (confirmDialogVisible)
        {
            return;
        }

        string targetName = guiShipNameField.text;

        if (status == DialogMode.Save)
        {
            string shipsPath = System.IO.Directory.GetCurrentDirectory() + "\\SpecialShips";
            string path = shipsPath + "\\" + targetName + ".ship";
            if (!System.IO.Directory.Exists(shipsPath))
            {
                System.IO.Directory.CreateDirectory(shipsPath);
            }
            shipBuilder.ConfirmSound.Play();
            shipToSave.Name = targetName;
            shipToSave.SaveToFile(path);
            Debug.Log("Saved ship at '" + path + "'");
            if (OnShipSaved != null)
            {
                OnShipSaved(targetName);
            }
        }
        else
        {
            if (selectedItem == null)
            {
                string path = "Assets\\MIFO\\Content\\VRMissions\\Ships\\" + targetName + ".asset";
                Debug.Log("Loading '" + path + "'");
                ShipAsset shipAsset = Resources.LoadAssetAtPath(path, typeof(ShipAsset)) as ShipAsset;
                ShipBlueprint blueprint = ShipBlueprint.LoadVRShip(shipAsset);
                blueprint.Saved = true;
                if (OnShipLoaded != null)
                {
                    OnShipLoaded(blueprint);
                }
            }
        }

        CloseDialog();
    }

    private void CancelButtonPressed(IEvtWidget sender)
    {
        if (confirmDialogVisible)
        {
            return;
        }
        if (shipBuilder == null)
        {
            Debug.Log("No ship builder");
        }
        if (shipBuilder.CancelSound == null)
        {
            Debug.Log("No ship builder sound");
        }
        shipBuilder.CancelSound.Play();
        Cancel();
    }

    private void DeleteButtonPressed(IEvtWidget sender)
    {
        if (confirmDialogVisible)
        {
            return;
        }

        shipBuilder.ConfirmSound.Play();
        ShowDeleteConfirmDialog();
    }

    /// <summary>
    /// The toggle that fired becomes the only selected one, and its ship name is copied into the
    /// name field.
    /// </summary>
    private void ListItemButtonChanged(IEvtWidget sender, bool toggleValue)
    {
        if (confirmDialogVisible)
        {
            return;
        }
        shipBuilder.SelectSound.Play();
        SelectListButton(sender as EvtToggle, true);
    }

    private void ListItemButtonDoubleClick(IEvtWidget sender)
    {
        if (confirmDialogVisible)
        {
            return;
        }

        if (status == DialogMode.Save)
        {
            Save();
        }
        else
        {
            Load();
        }
    }

    /// <summary>
    /// A case-insensitive match selects that entry without rewriting the typed text. Example:
    /// typing "alpha" selects "Alpha", and saving then asks to overwrite it. With no match the
    /// selection is cleared. In save mode the button is then enabled exactly when the text is
    /// non-empty, so a new name can be saved.
    /// </summary>
    private void ShipNameFieldChanged(IEvtWidget sender, string newValue)
    {
        foreach (var item in listItems)
        {
            if (newValue.Equals(item.Value.Blueprint.Name, System.StringComparison.OrdinalIgnoreCase))
            {
                SelectListButton(item.Key, false);
                return;
            }
        }

        SelectListButton(null, false);
        if (status == DialogMode.Save)
        {
            if (newValue == string.Empty)
            {
                guiSaveLoadButton.buttonEnabled = false;
            }
            else
            {
                guiSaveLoadButton.buttonEnabled = true;
            }

        }
    }

    /// <summary>
    /// Only one toggle is on at a time: the previous one is switched off before the new one is
    /// recorded. Passing null clears the selection.
    /// </summary>
    private void SelectListButton(EvtToggle buttonToSelect, bool setShipName)
    {
        if (lastSelcted != null)
        {
            lastSelcted.toggleValue = false;
        }

        lastSelcted = buttonToSelect;
        if (buttonToSelect != null)
        {
            buttonToSelect.toggleValue = true;
            SetSelectedItem(listItems[buttonToSelect]);
            if (setShipName)
            {
                guiShipNameField.text = selectedItem.Blueprint.Name;
            }
        }
        else
        {
            SetSelectedItem(null);
        }
    }

    /// <summary>
    /// In save mode, clearing the selection leaves the save button as it was, because a new name
    /// may still be saved. Delete stays enabled only for entries that are not read-only.
    /// </summary>
    private void SetSelectedItem(ListItem item)
    {
        selectedItem = item;
        if (selectedItem != null)
        {
            SetLoadAndBrowseEnabled(selectedItem.Enabled);
            guiDeleteButton.buttonEnabled = !selectedItem.IsReadOnly;

            // The preview texture fills the preview area minus its padding. Example: a 300-wide
            // area with 20 horizontal padding gives a texture 280 wide. The previous texture is
            // released and destroyed before a new one replaces it.
            RectOffset previewPadding = guiPreviewArea.style.padding;
            int textureWidth = (int)(guiPreviewArea.position.width - previewPadding.horizontal);
            int textureHeight = (int)(guiPreviewArea.position.height - previewPadding.vertical);

            if (previewRenderTexture != null)
            {
                previewRenderTexture.Release();
                GameObject.Destroy(previewRenderTexture);
            }
            previewRenderTexture = new RenderTexture(textureWidth, textureHeight, 24);

            // The ship builder's lights are set only for the duration of this render and are
            // restored right after it.
            shipBuilder.SetLights();
            ShipPreview.RenderShipPreview(previewRenderTexture, previewCamera.camera, selectedItem.Blueprint, previewShipPosition);
            shipBuilder.RestoreLights();

            guiPreviewArea.content = new GUIContent(previewRenderTexture);
        }
        else
        {
            guiPreviewArea.content = GUIContent.none;
            guiDeleteButton.buttonEnabled = false;
            if (status != DialogMode.Save)
            {
                SetLoadAndBrowseEnabled(false);
            }
        }

        UpdateTooltip();
    }

    /// <summary>
    /// The tooltip text depends on the mode and on whether each button is enabled, so this runs
    /// after every selection change and when the dialog opens.
    /// </summary>
    private void UpdateTooltip()
    {
        switch (status)
        {
            case DialogMode.Save:
                if (guiSaveLoadButton.buttonEnabled)
                {
                    guiSaveLoadButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.SaveTooltip;
                }
                else
                {
                    guiSaveLoadButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.SaveDisabledTooltip;
                }

                guiCancelButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.CancelSaveTooltip;
                break;
            case DialogMode.Load:
                if (guiSaveLoadButton.buttonEnabled)
                {
                    guiSaveLoadButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.LoadTooltip;
                }
                else
                {
                    guiSaveLoadButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.LoadDisabledTooltip;
                }

                guiCancelButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.CancelLoadTooltip;
                break;
            default:
                throw new System.Exception("Invalid enum value");
        }

        if (guiDeleteButton.buttonEnabled)
        {
            guiDeleteButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.DeleteTooltip;
        }
        else
        {
            guiDeleteButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.DeleteDisabledTooltip;
        }
    }

    /// <summary>
    /// A selected entry means overwriting. Disabled entries, such as the first one in save mode,
    /// are ignored, and enabled ones ask for confirmation first. With nothing selected a new ship
    /// is created, unless no ship slots remain while Steam is in use; then a limit message is shown
    /// instead.
    /// </summary>
    private void Save()
    {
        if (selectedItem != null)
        {
            if (!selectedItem.Enabled)
            {
                return;
            }
            ShowConfirmDialog();
        }
        else
        {
            if (ShipBlueprint.ShipSlotsLeft <= 0 && CloudFile.UsingSteam)
            {
                ShowShipLimitMessage();
            }
            else
            {
                SaveShip();
            }
        }
    }

    private void ShowShipLimitMessage()
    {
        // Setting the flag blocks input and button handlers until the message is dismissed.
        confirmDialogVisible = true;
        GUIDialogs.MessageDialog.Show(MessageDialogDone, "Can't create a new ship file.\nThe ship limit is reached.", "OK");
    }

    private void MessageDialogDone()
    {
        confirmDialogVisible = false;
    }

    /// <summary>
    /// The typed name replaces the blueprint's name before it is stored, and the event receives
    /// that same name.
    /// </summary>
    private void SaveShip()
    {
        string targetName = guiShipNameField.text;

        shipToSave.Name = targetName;
        ShipBlueprint.SaveShip(shipToSave);
        if (OnShipSaved != null)
        {
            OnShipSaved(targetName);
        }

        CloseDialog();
    }

    /// <summary>
    /// Nothing happens without an enabled selection, so ships that cannot be afforded cannot be
    /// loaded. The blueprint is marked saved before listeners receive it.
    /// </summary>
    private void Load()
    {
        if (selectedItem == null || !selectedItem.Enabled)
        {
            return;
        }

        selectedItem.Blueprint.Saved = true;
        if (OnShipLoaded != null)
        {
            OnShipLoaded(selectedItem.Blueprint);
        }
        CloseDialog();
    }

    private void Cancel()
    {
        if (OnCanceled != null)
        {
            OnCanceled();
        }
        CloseDialog();
    }

    /// <summary>
    /// Read-only entries are never deleted. After deleting, the list is rebuilt from storage, and
    /// the selection and name field are cleared so nothing points at the removed ship.
    /// </summary>
    private void DeleteShip()
    {
        if (selectedItem == null || selectedItem.IsReadOnly)
        {
            return;
        }

        ShipBlueprint.DeleteShip(selectedItem.Blueprint.Name);
        SetSelectedItem(null);
        SetLoadAndBrowseEnabled(false);
        ReloadShips();
        guiShipNameField.text = string.Empty;

    }

    /// <summary>
    /// This is the single teardown path for save, load, cancel and Hide. It removes the window and
    /// list buttons, resets the confirmation state, destroys the preview camera, restores tooltips
    /// and clears inUse, which stops Update.
    /// </summary>
    private void CloseDialog()
    {
        EvtWidgetManager.RemoveWidget(guiWindow);
        DestroyListItemButtons();
        ConfirmDialogClosed();
        RemoveCamera();

        EvtToolTip.Disable = false;
        guiShipNameField.text = string.Empty;
        inUse = false;
    }

    private void ConfirmDialogClosed()
    {
        confirmDialogVisible = false;
        guiShipNameField.readOnly = false;
    }

    /// <summary>
    /// Unity allows Destroy only in play mode, so DestroyImmediate is used when the dialog runs in
    /// the editor outside play mode.
    /// </summary>
    private void RemoveCamera()
    {
        if (previewRenderTexture != null)
        {
            previewRenderTexture.Release();
        }
        if (UnityEngine.Application.isPlaying)
        {
            GameObject.Destroy(previewCamera);
        }
        else
        {
            GameObject.DestroyImmediate(previewCamera);
        }
    }

    private void ReloadShips()
    {
        DestroyListItemButtons();
        switch (status)
        {
            case DialogMode.Save:
                PrepareBlueprintsForSaving();
                break;
            case DialogMode.Load:
                PrepareBlueprintsForLoading();
                break;
            default:
                throw new System.Exception("Invalid enum value");
        }
    }

    /// <summary>
    /// The first stored ship is listed as disabled and read-only, so it can be neither overwritten
    /// nor deleted. Every other ship is enabled.
    /// </summary>
    private void PrepareBlueprintsForSaving()
    {
        var ships = ShipBlueprint.LoadShips();

        listItems.Clear();

        for (int i = 0; i < ships.Count; i++)
        {
            bool enabled = i != 0;
            CreateListItemButton(ships[i], enabled, (i == 0));
        }
    }

    /// <summary>
    /// When the current mission has a default ship, it is inserted as the second entry. The first
    /// entry, and that default ship if present, are read-only. In load mode each entry is enabled
    /// only if the profile can afford it.
    /// </summary>
    private void PrepareBlueprintsForLoading()
    {
        var ships = ShipBlueprint.LoadShips();
        listItems.Clear();

        ShipBlueprint defaultShip = null;
        if (LevelMetaData.CurrentMissionData != null && LevelMetaData.CurrentMissionData.DefaultShip != null)
        {
            defaultShip = ShipBlueprint.LoadVRShip(LevelMetaData.CurrentMissionData.DefaultShip);
            ships.Insert(1, defaultShip);
        }

        for (int i = 0; i < ships.Count; i++)
        {
            bool enabled = true;
            if (markNonAffordable)
            {
                enabled = Profiles.ModuleTracker.CanAfford(ships[i]);
            }

            bool isReadOnly = (i == 0 || (defaultShip != null && i == 1)) ? true : false;

            CreateListItemButton(ships[i], enabled, isReadOnly);
        }
    }

    /// <summary>
    /// The entry's index is the list count before it is added, so rows stack in creation order.
    /// Example: with a button height of 30 and an offset of 5, the third entry (index 2) is placed
    /// at y = 70.
    /// </summary>
    private void CreateListItemButton(ShipBlueprint blueprint, bool enabled, bool isReadOnly)
    {
        var item = new ListItem(blueprint, enabled, listItems.Count, isReadOnly);

        var button = new EvtToggle();

        GUIStyle style;
        if (enabled)
        {
            style = settings.listItemEnabled;
        }
        else
        {
            style = settings.listItemDisabled;
        }

        button.style = style;
        button.content = new GUIContent(blueprint.Name);
        Vector2 buttonSize = style.CalcSize(button.content);
        Rect buttonPosition = new Rect(0f, (settings.listButtonHeight + settings.listButtonOffset) * item.Index, buttonSize.x, settings.listButtonHeight);
        button.position = buttonPosition;
        button.toggleValue = false;
        button.ValueChanged += ListItemButtonChanged;
        button.DoubleClick += ListItemButtonDoubleClick;

        guiShipList.AddWidget(button);
        listItems.Add(button, item);
    }

    /// <summary>
    /// Removes every toggle from the scroll view and empties the map, so a later fill starts from
    /// index 0.
    /// </summary>
    private void DestroyListItemButtons()
    {
        foreach (var item in listItems.Keys)
        {
            guiShipList.RemoveWidget(item);
        }
        listItems.Clear();
    }

    private void SetLoadAndBrowseEnabled(bool enabled)
    {
        guiSaveLoadButton.buttonEnabled = enabled;
    }


    /// <summary>
    /// The name field's control name is handed to the focus helper, which targets that field. The
    /// name length is capped at the blueprint limit. In the editor, an extra button is added for
    /// asset-based save and load.
    /// </summary>
    private void SetupGUI()
    {
        guiWindow = NewMainMenu.Window(settings.window);
        guiShipListBackground = NewMainMenu.Label(settings.shipListBackground);
        guiShipList = NewMainMenu.ScrollView(settings.shipList);
        guiPreviewArea = NewMainMenu.Label(settings.previewArea);
        guiShipNameFieldLabel = NewMainMenu.Label(settings.shipNameLabel);
        guiShipNameField = NewMainMenu.TextField(settings.saveLoadLayout.shipNameField);
        guiSaveLoadButton = NewMainMenu.Button(settings.saveLoadLayout.saveLoadButton);
        guiCancelButton = NewMainMenu.Button(settings.saveLoadLayout.cancelButton);
        guiDeleteButton = NewMainMenu.Button(settings.saveLoadLayout.deleteButton);

        guiHeading = new EvtLabel();
        guiHeading.content = GUIContent.none;

        guiShipList.autoResize = true;
        guiShipNameField.TextChanged += ShipNameFieldChanged;

        guiSaveLoadButton.Pressed += SaveLoadButtonPressed;
        guiCancelButton.Pressed += CancelButtonPressed;
        guiDeleteButton.Pressed += DeleteButtonPressed;
        guiShipNameField.controlName = "SaveLoadShipName";
        guiShipNameField.maxLength = ShipBlueprint.MaxShipNameLength;

        guiSetFocus = new SetFocusHelper();
        guiSetFocus.TargetControl = guiShipNameField.controlName;

        guiWindow.AddWidget(guiShipListBackground);
        guiWindow.AddWidget(guiShipList);
        guiWindow.AddWidget(guiPreviewArea);
        guiWindow.AddWidget(guiHeading);
        guiWindow.AddWidget(guiShipNameFieldLabel);
        guiWindow.AddWidget(guiShipNameField);
        guiWindow.AddWidget(guiSaveLoadButton);
        guiWindow.AddWidget(guiCancelButton);
        guiWindow.AddWidget(guiDeleteButton);
        guiWindow.AddWidget(guiSetFocus);

        guiWindow.Movable = false;

        if (UnityEngine.Application.isEditor)
        {
            guiEditorSaveLoadButton = new EvtButton();
            guiEditorSaveLoadButton.content = new GUIContent("", TimedTooltip.TooltipPrefix + "Save or load the ship as an asset");
            guiEditorSaveLoadButton.Pressed += EditorSaveLoadButtonPressed;
            guiEditorSaveLoadButton.buttonEnabled = true;
            guiWindow.AddWidget(guiEditorSaveLoadButton);
        }
    }

    /// <summary>
    /// Layout values are re-applied from settings every frame, so changes to settings take effect
    /// while the dialog is open. The editor button copies the save/load button's style and position
    /// and is moved up by its own height, so it sits directly above it. Each list row's y is
    /// recomputed from its index with the current button height and offset.
    /// </summary>
    private void UpdateGUI()
    {
        VRScreen.UpdateWindow(guiWindow, settings.window);
        VRScreen.UpdateLabel(guiShipListBackground, settings.shipListBackground);
        VRScreen.UpdateScrollView(guiShipList, settings.shipList);
        VRScreen.UpdateLabel(guiPreviewArea, settings.previewArea);
        VRScreen.UpdateLabel(guiShipNameFieldLabel, settings.shipNameLabel);
        VRScreen.UpdateTextField(guiShipNameField, settings.saveLoadLayout.shipNameField);
        VRScreen.UpdateButton(guiSaveLoadButton, settings.saveLoadLayout.saveLoadButton);
        VRScreen.UpdateButton(guiCancelButton, settings.saveLoadLayout.cancelButton);
        VRScreen.UpdateButton(guiDeleteButton, settings.saveLoadLayout.deleteButton);

        guiHeading.position = new Rect(0, settings.titleOffset, guiWindow.width, settings.titleHeight);
        guiHeading.style = settings.titleStyle;

        if (UnityEngine.Application.isEditor)
        {
            guiEditorSaveLoadButton.enabledStyle = guiSaveLoadButton.enabledStyle;
            guiEditorSaveLoadButton.position = guiSaveLoadButton.position;
            guiEditorSaveLoadButton.y -= guiEditorSaveLoadButton.height;
        }

        foreach (var item in listItems)
        {
            item.Key.position = new Rect(item.Key.position.x, (settings.listButtonHeight + settings.listButtonOffset) * item.Value.Index, item.Key.position.width, item.Key.position.height);
        }

    }

    /// <summary>
    /// One row of the ship list. Enabled decides whether the ship can be loaded or overwritten,
    /// IsReadOnly decides whether it can be deleted, and Index gives its row for layout.
    /// </summary>
    private class ListItem
    {
        public ShipBlueprint Blueprint;
        public bool Enabled;

        private int index;
        private bool isReadOnly;

        public ListItem(ShipBlueprint blueprint, bool enabled, int index, bool isReadOnly)
        {
            Blueprint = blueprint;
            Enabled = enabled;
            this.index = index;
            this.isReadOnly = isReadOnly;
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
        }
    }
}

/*
 * Shows a window with a name field, a list of existing level files and a save or load button, then
 * writes the editor world to that file or rebuilds the world from it through the serializer. Show
 * stores the target world and mode, fills the list from the levels folder and swaps the input
 * manager's active layers for NullLayer, and Close puts the saved layers back. While the window is
 * visible, Update lays the controls out each frame and enables the button only for a usable name.
 * Picking a list item fills the name field, and a double-click also runs the button's action.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using TalviRa;

/// <summary>
/// The editor's save and load window: saves the world to, or loads it from, a named level file in the custom levels
/// folder. The editor's input is switched off while the window is shown.
/// </summary>
public class SaveLoadEd : MonoBehaviour
{
    private enum DialogMode
    {
        Save,
        Load
    }

    private const float Margin = 10.0f;
    private const float TitleHeight = 25.0f;
    private const float RowHeight = 25.0f;
    /// <summary>
    /// Room left at the right of each list item for the vertical scrollbar.
    /// </summary>
    private const float ScrollbarWidth = 20.0f;

    private const string NameText = "Level name:";
    private const string SaveText = "Save";
    private const string LoadText = "Load";
    private const string CancelText = "Cancel";

    /// <summary>
    /// The window layout, per language.
    /// </summary>
    public SaveLoadSettingsEd_LanguageSwitcher settingsLS;

    /// <summary>
    /// The serializer that writes and reads the level files.
    /// </summary>
    public WorldSerializerEd serializer;

    /// <summary>
    /// Resolved from settingsLS once in Awake, so it keeps the settings of the language active at
    /// that time.
    /// </summary>
    private SaveLoadSettingsEd settings;

    /// <summary>
    /// Set by ShowSave or ShowLoad; it picks the button text and the action, and decides whether
    /// the file must already exist.
    /// </summary>
    private DialogMode mode;
    private WorldEd world;
    private bool visible;
    /// <summary>
    /// Name of the last saved or loaded level; it prefills the field and preselects its list item
    /// on the next Show.
    /// </summary>
    private string levelName = string.Empty;
    /// <summary>
    /// Active layers saved by Show and given back by Close.
    /// </summary>
    private InputLayer editorLayers;

    private EvtWindow guiWindow;
    private EvtLabel guiNameLabel;
    private EvtTextField guiNameField;
    private SetFocusHelper guiSetFocus;
    private EvtScrollview guiLevelList;
    private List<EvtToggle> guiLevelItems = new List<EvtToggle>();
    private EvtButton guiSaveLoadButton;
    private EvtButton guiCancelButton;

    private void Awake()
    {
        if (serializer == null)
            throw new ArgumentNullException("serializer", "serializer is null.");

        // Must run before SetupGUI, which reads the window settings and skin from it.
        settings = settingsLS;

        SetupGUI();
    }

    private void Update()
    {
        if (visible == false)
            return;

        // Layout runs on every visible frame, before the button state is updated.
        UpdateGUI();

        // The button follows the typed text each frame; for example, an empty field or a name
        // containing an invalid file-name character disables it.
        guiSaveLoadButton.buttonEnabled = CanSaveOrLoad();
    }

    public void ShowSave(WorldEd worldToSave)
    {
        Show(worldToSave, DialogMode.Save);
    }

    public void ShowLoad(WorldEd targetWorld)
    {
        Show(targetWorld, DialogMode.Load);
    }

    private void Show(WorldEd targetWorld, DialogMode dialogMode)
    {
        if (targetWorld == null)
            throw new ArgumentNullException("targetWorld", "targetWorld is null.");

        world = targetWorld;
        mode = dialogMode;

        // The field starts with the last used name rather than empty.
        guiNameField.text = levelName;
        guiSaveLoadButton.content = new GUIContent(mode == DialogMode.Save ? SaveText : LoadText);
        ListLevels();

        // The editor gets no keys or clicks while the window is shown.
        editorLayers = InputManager.ActiveLayer;
        InputManager.ActiveLayer = InputLayer.NullLayer;

        // Positions are set before the window is added to the widget manager.
        UpdateGUI();
        EvtWidgetManager.AddWidget(guiWindow);
        guiWindow.SetFocus();
        visible = true;
    }

    private void Close()
    {
        EvtWidgetManager.RemoveWidget(guiWindow);
        visible = false;

        InputManager.ActiveLayer = editorLayers;
    }

    /// <summary>
    /// Tells if the typed name is a file name, and when loading, if that level file exists.
    /// </summary>
    private bool CanSaveOrLoad()
    {
        string name = guiNameField.text;

        // Example: in Save mode "level1" passes and "a/b" fails on the '/'; in Load mode "level1"
        // also needs level1.BobEd to exist in the levels folder.
        return name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && (mode == DialogMode.Save || File.Exists(LevelPath(name)));
    }

    /// <summary>
    /// Gets the path of the level file with the name.
    /// </summary>
    private static string LevelPath(string name)
    {
        // Example: the name "Intro" gives Intro.BobEd inside the levels folder.
        return Path.Combine(CustomLevelMetaData.LevelsFolder, name + "." + SerializedWorldEd.FileType);
    }

    private void Save()
    {
        // The name is kept before Close so that the next Show prefills it.
        levelName = guiNameField.text;
        // Close runs before the file is written, so input is already restored if the write throws.
        Close();

        // The level is named after its file.
        CustomLevelMetaData metaData = world.MetaData;
        // A world with no metadata gets defaults: an empty description, unlimited parts, no
        // default ship or modules, and zero times. Otherwise every field is kept and only the name
        // changes.
        if (metaData == null)
            world.MetaData = new CustomLevelMetaData(levelName, string.Empty, ShipParts.Unlimited, null, null,
                    TimeSpan.Zero, TimeSpan.Zero);
        else
            world.MetaData = new CustomLevelMetaData(levelName, metaData.Description, metaData.AvailableParts,
                    metaData.DefaultShip, metaData.CustomModules, metaData.SilverTime, metaData.GoldTime);

        // CreateDirectory does nothing when the folder already exists, so the first save creates
        // it.
        Directory.CreateDirectory(CustomLevelMetaData.LevelsFolder);
        // File.Create overwrites an existing level of the same name.
        using (FileStream file = File.Create(LevelPath(levelName)))
            serializer.SaveWorld(world, file);
    }

    private void Load()
    {
        levelName = guiNameField.text;
        Close();

        // The world is emptied before the file is opened, so it stays empty if opening or reading
        // throws.
        world.Clear();
        using (FileStream file = File.OpenRead(LevelPath(levelName)))
            serializer.LoadWorldEditor(world, file);
    }

    /// <summary>
    /// Fills the list with the names of the level files in the levels folder.
    /// </summary>
    private void ListLevels()
    {
        // Old items come out of the scroll view first, so repeated Show calls don't stack copies.
        foreach (EvtToggle item in guiLevelItems)
            guiLevelList.RemoveWidget(item);
        guiLevelItems.Clear();

        // With no folder there are no levels, and the list stays empty.
        if (Directory.Exists(CustomLevelMetaData.LevelsFolder) == false)
            return;

        string[] files = Directory.GetFiles(CustomLevelMetaData.LevelsFolder, "*." + SerializedWorldEd.FileType,
                SearchOption.TopDirectoryOnly);
        // All paths share one folder, so sorting the full paths orders the levels by name, using
        // the default culture-sensitive string comparison.
        Array.Sort(files);

        foreach (string file in files)
        {
            EvtToggle item = new EvtToggle();
            item.content = new GUIContent(Path.GetFileNameWithoutExtension(file));
            item.style = SkinStyle("toggle");
            // Preselects the item of the last used level.
            item.toggleValue = item.content.text == levelName;
            item.ValueChanged += LevelItemChanged;
            item.DoubleClick += LevelItemDoubleClick;

            guiLevelList.AddWidget(item);
            guiLevelItems.Add(item);
        }
    }

    private void LevelItemChanged(IEvtWidget sender, bool value)
    {
        // Makes the list behave like radio buttons: only the sender stays on, even when the click
        // turned it off.
        foreach (EvtToggle item in guiLevelItems)
            item.toggleValue = item == sender;

        // Copies the item's name into the field, which CanSaveOrLoad checks on the next Update.
        guiNameField.text = ((EvtToggle)sender).content.text;
    }

    private void LevelItemDoubleClick(IEvtWidget sender)
    {
        // Selects the item first, so the button's action uses its name.
        LevelItemChanged(sender, true);
        SaveLoadButtonPressed(sender);
    }

    private void SaveLoadButtonPressed(IEvtWidget sender)
    {
        // Checked again here because a double-click reaches this method without going through the
        // button's enabled state.
        if (CanSaveOrLoad() == false)
            return;

        if (mode == DialogMode.Save)
            Save();
        else
            Load();
    }

    private void CancelButtonPressed(IEvtWidget sender)
    {
        Close();
    }

    /// <summary>
    /// Gets the style of that name from the window's skin.
    /// </summary>
    private GUIStyle SkinStyle(string name)
    {
        GUISkinStyle style = new GUISkinStyle();
        style.Skin = settings.window.Style.Skin;
        style.Style = name;
        return style;
    }

    private void SetupGUI()
    {
        guiWindow = NewMainMenu.Window(settings.window);

        guiNameLabel = new EvtLabel();
        guiNameLabel.content = new GUIContent(NameText);
        guiNameLabel.style = SkinStyle("label");

        guiNameField = new EvtTextField();
        guiNameField.style = SkinStyle("textfield");
        // This control name links the field to the SetFocusHelper's TargetControl.
        guiNameField.controlName = "SaveLoadEdLevelName";

        guiSetFocus = new SetFocusHelper();
        guiSetFocus.TargetControl = guiNameField.controlName;

        guiLevelList = new EvtScrollview();
        guiLevelList.autoResize = true;
        guiLevelList.activeSkin = settings.window.Style.Skin;
        guiLevelList.verticalScrollbar = SkinStyle("verticalscrollbar");
        guiLevelList.horizontalScrollbar = SkinStyle("horizontalscrollbar");

        guiSaveLoadButton = new EvtButton();
        guiSaveLoadButton.enabledStyle = SkinStyle("button");
        // The disabled button is drawn with the box style.
        guiSaveLoadButton.disabledStyle = SkinStyle("box");
        guiSaveLoadButton.Pressed += SaveLoadButtonPressed;

        guiCancelButton = new EvtButton();
        guiCancelButton.content = new GUIContent(CancelText);
        guiCancelButton.enabledStyle = SkinStyle("button");
        guiCancelButton.buttonEnabled = true;
        guiCancelButton.Pressed += CancelButtonPressed;

        guiWindow.AddWidget(guiNameLabel);
        guiWindow.AddWidget(guiNameField);
        guiWindow.AddWidget(guiSetFocus);
        guiWindow.AddWidget(guiLevelList);
        guiWindow.AddWidget(guiSaveLoadButton);
        guiWindow.AddWidget(guiCancelButton);
    }

    /// <summary>
    /// Lays the controls out in the window, whose place comes from the settings.
    /// </summary>
    private void UpdateGUI()
    {
        VRScreen.UpdateWindow(guiWindow, settings.window);

        // Example: a 400 by 300 window gives width 380, buttons 185 wide, the list top at 85 and
        // the button row at 265, so the list is 170 high.
        float width = guiWindow.width - 2 * Margin;
        float buttonWidth = (width - Margin) / 2;
        float listTop = TitleHeight + 2 * RowHeight + Margin;
        float buttonTop = guiWindow.height - Margin - RowHeight;

        guiNameLabel.position = new Rect(Margin, TitleHeight, width, RowHeight);
        guiNameField.position = new Rect(Margin, TitleHeight + RowHeight, width, RowHeight);
        guiLevelList.position = new Rect(Margin, listTop, width, buttonTop - Margin - listTop);
        guiSaveLoadButton.position = new Rect(Margin, buttonTop, buttonWidth, RowHeight);
        // Cancel starts one margin to the right of the save or load button.
        guiCancelButton.position = new Rect(2 * Margin + buttonWidth, buttonTop, buttonWidth, RowHeight);

        // Items stack one row apart inside the scroll view, narrowed by the scrollbar width.
        for (int i = 0; i < guiLevelItems.Count; i++)
            guiLevelItems[i].position = new Rect(0, i * RowHeight, width - ScrollbarWidth, RowHeight);
    }
}

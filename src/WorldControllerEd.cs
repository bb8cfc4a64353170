/*
 * Runs the level editor scene: it checks its references, routes input from the input manager to
 * the current editing mode, and shows an exit button that returns to the main menu. Mouse movement
 * only records the pointer. A left-button press runs the mode's press action, which in adding mode
 * places the selected prefab on the grid under the pointer. Keys 1 to 5 choose the prefab, S and O
 * open the save or load window, and C clears the world.
 */
using UnityEngine;
using System;
using TalviRa;

public class WorldControllerEd : MonoBehaviour
{
    public enum Mode
    {
        None,
        AddingObjects,
        RemovingObjects,
        SelectingObjects
    }

    public EditorSettingsEd editorSettings;
    public EdGUI guiSettings;

    public WorldEd world;
    public WorldSerializerEd serializer;
    public GridViewEd gridView;
    public Camera gridCamera;

    public SaveLoadEd saveLoadDialog;



    /// <summary>
    /// Grid camera area in normalized viewport coordinates, applied again each Update so that
    /// changes take effect.
    /// </summary>
    public Rect viewport;
    /// <summary>
    /// Made the only active input layer on enable, and the layer both input callbacks register on.
    /// </summary>
    public InputLayer inputLayer;



    public string testFile;

    private Mode currentMode;
    /// <summary>
    /// Name used for new objects; it must exist in the prefab map or GetEditorPrefab throws.
    /// </summary>
    private string activePrefab;
    private Vector3 mousePosition;
    private PrefabMapEd prefabMap
    {
        get
        {
            return editorSettings.PrefabMap;
        }
    }
    /// <summary>
    /// Set by SetMode and called on left-button press and release.
    /// </summary>
    private Action currentMousePressedAction;
    private Action currentMouseReleasedAction;

    private EvtWindow guiWindow;
    private EvtButton guiExitEditor;



    private void Awake()
    {
        if (world == null)
            throw new System.ArgumentNullException("world", "world is null.");

        if (gridView == null)
            throw new System.ArgumentNullException("gridView", "gridView is null.");

        if (gridCamera == null)
            throw new System.ArgumentNullException("activeCamera", "activeCamera is null.");

        // Adding objects is the starting mode, so a left click places a prefab from the start.
        SetMode(Mode.AddingObjects);
        gridCamera.rect = viewport;
        Cursor.Visible = true;

        SetupGUI();
    }

    private void Start()
    {
        activePrefab = "CubeSmall";

        EvtWidgetManager.AddWidget(guiWindow);
    }

    private void OnEnable()
    {
        // Replaces the whole layer mask, so other layers are off while the editor is enabled; with
        // auto-consume on, this also sets AllInputConsumed.
        TalviRa.InputManager.ActiveLayer = inputLayer;

        // Registration is queued, so the callbacks start receiving after a HandleInput has applied
        // them.
        TalviRa.InputManager.Register(OnMouseMovement, inputLayer);
        TalviRa.InputManager.Register(OnKeyEvent, inputLayer);
    }

    private void OnDisable()
    {
        TalviRa.InputManager.Unregister(OnMouseMovement);
        TalviRa.InputManager.Unregister(OnKeyEvent);
    }

    private void Update()
    {
        gridCamera.rect = viewport;

        UpdateGUI();
    }



    /// <summary>
    /// Chooses what a left-button press and release run; an unknown mode throws.
    /// </summary>
    private void SetMode(Mode mode)
    {
        currentMode = mode;
        switch (currentMode)
        {
            case Mode.None:
                currentMousePressedAction = OnNOP;
                currentMouseReleasedAction = OnNOP;
                break;

            case Mode.AddingObjects:
                currentMousePressedAction = OnAddObject;
                currentMouseReleasedAction = OnNOP;
                break;

            case Mode.RemovingObjects:
                currentMousePressedAction = OnRemoveObject;
                currentMouseReleasedAction = OnNOP;
                break;

            case Mode.SelectingObjects:
                currentMousePressedAction = OnSelectObjects;
                currentMouseReleasedAction = OnNOP;
                break;

            default:
                throw new System.Exception(string.Format("Unknown mode '{0}'.", mode));
        }
    }

    private void OnMouseMovement(Vector3 currentPosition, Vector3 delta)
    {
        mousePosition = currentPosition;
    }

    /// <summary>
    /// Mouse0 arrives through the key path because KeyCode includes mouse buttons; a press runs the
    /// press action and a release runs the release action.
    /// </summary>
    private void OnKeyEvent(KeyCode key, KeyAction action)
    {
        if (key == KeyCode.Mouse0)
        {
            if (action == KeyAction.Pressed)
                currentMousePressedAction();
            else
                currentMouseReleasedAction();
        }

        // A Mouse0 press also passes through this switch but matches no case.
        if (action == KeyAction.Pressed)
        {
            switch (key)
            {
                case KeyCode.Alpha1: activePrefab = "CubeSmall"; break;
                case KeyCode.Alpha2: activePrefab = "Cube1x1"; break;
                case KeyCode.Alpha3: activePrefab = "Cube2x2"; break;
                case KeyCode.Alpha4: activePrefab = "Goal"; break;
                case KeyCode.Alpha5: activePrefab = "Start"; break;

                case KeyCode.S: SaveWorld(); break;
                case KeyCode.O: LoadWorld(); break;
                case KeyCode.C: ClearWorld(); break;
            }
        }
    }

    /// <summary>
    /// Only clicks inside the camera's pixel rectangle place objects.
    /// </summary>
    private void OnAddObject()
    {
        if (gridCamera.pixelRect.Contains(mousePosition) == false)
            return;

        // For a camera facing +z, the z passed is its distance to the z = 0 plane; for example, a
        // camera at z = -10 gives 10, so the point lands on z = 0.
        Vector3 worldSpace = gridCamera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, -gridCamera.transform.position.z));
        Vector3 snappedPosition = world.SnapPosition(worldSpace);
        EntityEd newObject = Instantiate(prefabMap.GetEditorPrefab(activePrefab), snappedPosition, Quaternion.identity) as EntityEd;

        newObject.PrefabName = activePrefab;
        world.Add(newObject);
    }

    private void OnRemoveObject()
    {

    }

    private void OnSelectObjects()
    {

    }

    private void OnNOP()
    {

    }



    private void SaveWorld()
    {
        // While the window is shown, SaveLoadEd gives the editor's input layer no events.
        saveLoadDialog.ShowSave(world);
    }

    private void LoadWorld()
    {
        saveLoadDialog.ShowLoad(world);
    }

    private void ClearWorld()
    {
        world.Clear();
        Debug.Log("Cleared");
    }

    private void ConfirmExitEditor()
    {
        CloseEditor();
    }

    private void CloseEditor()
    {
        // Clears the current mission data before the main menu scene loads.
        LevelMetaData.CurrentMissionData = null;
        NewMainMenu.JumpToVRScreen = true;
        Application.LoadLevel("MainMenu");
    }

    private void SetupGUI()
    {
        guiWindow = new EvtWindow();
        // Covers the whole widget area; UpdateGUI resizes it every frame.
        guiWindow.position = new Rect(0, 0, EvtWidgetManager.Width, EvtWidgetManager.Height);

        guiExitEditor = NewMainMenu.Button(guiSettings.exitButton);
        guiExitEditor.Pressed += OnExitButton;

        guiWindow.AddWidget(guiExitEditor);
    }

    private void UpdateGUI()
    {
        guiWindow.width = EvtWidgetManager.Width;
        guiWindow.height = EvtWidgetManager.Height;

        VRScreen.UpdateButton(guiExitEditor, guiSettings.exitButton);
    }

    private void OnExitButton(IEvtWidget sender)
    {
        ConfirmExitEditor();
    }
}

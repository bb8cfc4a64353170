using UnityEngine;

/// <summary>
/// The ship builder (Ship-O-Matic) in the scene. Entering builder mode puts the main camera in front of the grid of the
/// controller, shows the screenshot of the scene behind it, loads the ship onto the grid and opens the builder GUI;
/// leaving it hands the built ship back to the caller (a callback or the repair pod).
/// </summary>
public class ShipBuilder : MonoBehaviour
{
    /// <summary>
    /// True while the ship builder is open.
    /// </summary>
    public static bool InBuildMode;

    /// <summary>
    /// The controller of the builder, with its effects and sounds. The grid lies on the XY plane of its transform.
    /// </summary>
    public ShipBuilderController Controller;

    /// <summary>
    /// Where the main camera is put while building; it must look along its +Z onto the grid.
    /// </summary>
    public Transform CameraPosition;

    /// <summary>
    /// The plane behind the grid that shows the screenshot of the scene.
    /// </summary>
    public Renderer BackgroundPlane;

    /// <summary>
    /// The lights used when ship and module previews are rendered.
    /// </summary>
    public Light[] Lights;

    public Sound ConfirmSound;
    public Sound CancelSound;
    public Sound SelectSound;

    /// <summary>
    /// The layout of the builder GUI.
    /// </summary>
    public ShipBuilderGuiSetup GuiSetup;

    /// <summary>
    /// The skin of the builder GUI: the styles named by GuiSetup, and "modules", "box", "header" of the module box.
    /// </summary>
    public GUISkin Skin;

    public ShipBuilderStrings_LanguageSwitcher StringsLS;
    public GUIData_SaveLoadDialog_LanguageSwitcher SaveLoadDialogLS;
    public HelpScreenSettings_LanguageSwitcher HelpScreenLS;
    public ModuleMapperData_LanguageSwitcher ModuleMapperLS;

    public TooltipSettings TooltipGridModules;
    public TooltipSettings TooltipGUIModules;
    public TooltipSettings TooltipToolbar;

    private ShipBuilderGui gui;

    private ShipLoaded shipLoadedCallback;
    private RepairPod repairPod;
    private ShipIdentifier ship;

    /// <summary>
    /// Opens the builder from a menu.
    /// </summary>
    /// <param name="callback">Receives the built ship.</param>
    /// <param name="blueprint">The ship to edit; null for the current ship, or the default ship if there is none.</param>
    /// <param name="tutorial">The tutorial to run, or null.</param>
    /// <param name="parts">Which parts can be used.</param>
    /// <param name="background">The picture shown behind the grid.</param>
    public void EnterBuilderMode(ShipLoaded callback, ShipBlueprint blueprint, ITutorialScript tutorial, ShipParts parts, Texture2D background)
    {
        if (callback == null)
        {
            throw new System.ArgumentNullException("callback");
        }

        shipLoadedCallback = callback;
        repairPod = null;
        ship = null;

        if (blueprint == null)
        {
            blueprint = LevelMetaData.CurrentMissionData != null ? ShipBlueprint.CurrentVRShip : ShipBlueprint.CurrentCampainShip;
        }
        if (blueprint == null)
        {
            blueprint = ShipBlueprint.LoadDefaultShip();
        }

        Profiles.ModuleTracker.Mode = parts;
        Enter(blueprint, tutorial, background);
    }

    /// <summary>
    /// Opens the builder at a repair pod. On exit the ship is removed and the pod builds the new one.
    /// </summary>
    /// <param name="ship">The ship at the pod; its FollowingCamera is the pod's temporary camera.</param>
    public void EnterBuilderMode(RepairPod repairPod, ShipIdentifier ship, ITutorialScript tutorial, Texture2D background)
    {
        shipLoadedCallback = null;
        this.repairPod = repairPod;
        this.ship = ship;

        // The temporary camera becomes the builder camera: it must stop following the ship.
        ship.FollowingCamera.enabled = false;

        Enter(ship.Blueprint, tutorial, background);
    }

    /// <summary>
    /// Closes the builder and hands the built ship back.
    /// </summary>
    public void ExitBuilderMode()
    {
        ShipBlueprint blueprint = gui.Close();
        gui = null;

        InBuildMode = false;
        BackgroundPlane.enabled = false;

        if (repairPod != null)
        {
            SmoothCameraFollow builderCamera = ship.FollowingCamera;
            Destroy(ship.gameObject);
            repairPod.ConstructShip(blueprint, builderCamera);
        }
        else
        {
            shipLoadedCallback(blueprint);
        }
    }

    /// <summary>
    /// Renders what the camera sees into a picture of the screen's size.
    /// </summary>
    public Texture2D RenderBackgroundImage(Camera camera)
    {
        int width = Screen.width;
        int height = Screen.height;

        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 24);
        RenderTexture oldTarget = camera.targetTexture;
        camera.targetTexture = renderTexture;
        camera.Render();
        camera.targetTexture = oldTarget;

        Texture2D image = new Texture2D(width, height, TextureFormat.RGB24, false);
        RenderTexture.active = renderTexture;
        image.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        image.Apply();
        RenderTexture.active = null;

        RenderTexture.ReleaseTemporary(renderTexture);

        return image;
    }

    /// <summary>
    /// Turns the preview lights on.
    /// </summary>
    public void SetLights()
    {
        foreach (Light previewLight in Lights)
        {
            previewLight.enabled = true;
        }
    }

    /// <summary>
    /// Turns the preview lights off again.
    /// </summary>
    public void RestoreLights()
    {
        foreach (Light previewLight in Lights)
        {
            previewLight.enabled = false;
        }
    }

    private void Enter(ShipBlueprint blueprint, ITutorialScript tutorial, Texture2D background)
    {
        InBuildMode = true;

        Camera.mainCamera.transform.position = CameraPosition.position;
        Camera.mainCamera.transform.rotation = CameraPosition.rotation;

        BackgroundPlane.material.mainTexture = background;
        BackgroundPlane.enabled = true;

        Controller.EnterShipBuilder(blueprint);
        gui = new ShipBuilderGui(this, blueprint, tutorial);

        Cursor.Visible = true;
    }

    private void Awake()
    {
        InBuildMode = false;

        Controller.Grid = Controller.gameObject.AddComponent(typeof(ShipBuilderGrid)) as ShipBuilderGrid;
        Controller.Graph = Controller.gameObject.AddComponent(typeof(ShipBuilderGridGraph)) as ShipBuilderGridGraph;
        Controller.Graph.Grid = Controller.Grid;

        BackgroundPlane.enabled = false;
        RestoreLights();
    }

    private void Update()
    {
        if (gui != null)
        {
            gui.Update();
        }
    }

    private void OnGUI()
    {
        GUI.depth = 20;

        if (gui != null)
        {
            gui.OnGUI();
        }
    }
}

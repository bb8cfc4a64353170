/*
 * Runs a modal window where the player checks the current ship before a level, edits it in the
 * ship builder, accepts it or cancels. Show stores the two callbacks, picks or keeps a ship,
 * creates a hidden preview camera and renders the ship and a grid of available modules into
 * textures. While the window is in use, Update refreshes the layout and reads the MenuAccept and
 * MenuCancel buttons; the widget buttons call the same methods. Editing hides the window and hands
 * the ship to ShipBuilder, whose callback stores the result, renders it again and shows the window
 * again. Accept and cancel both close the window, freeing the preview camera and module textures,
 * before calling back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipSelectionScreen : MonoBehaviour
{
    public GUISShipSelectionScreen_LanguageSwitcher settingsLS;
    public ShipBuilder shipBuilder;
    public Transform shipRenderPosition;
    public Transform moduleRenderPosition;

    public Sound acceptSound;
    public Sound backSound;

    private GUISShipSelectionScreen settings;

    private ShipLoaded onShipSelected;
    private Action onCancel;

    private bool inUse;
    public bool InUse { get { return inUse; } }
    /// <summary>
    /// Set in Show and during builder mode so that a key already pressed in that frame is not read
    /// as a menu command on the next frame.
    /// </summary>
    private bool skipInputOneFrame;
    /// <summary>
    /// True while ShipBuilder is in build mode; HandleInput then ignores all input.
    /// </summary>
    private bool disableInput { get { return ShipBuilder.InBuildMode; } }

    // GUI objects
    private EvtWindow guiWindow;
    private EvtLabel guiWindowTitle;
    private EvtLabel guiShipBackground;
    private EvtLabel guiShipTitle;
    private EvtLabel guiShip;
    private EvtLabel guiPartsBackground;
    private EvtLabel guiPartsHeader;
    private EvtLabel guiPartsArea;
    private List<Module> guiPartsList;
    private EvtButton guiAcceptButton;
    private EvtButton guiEditButton;
    private EvtButton guiCancelButton;

    private Camera previewCamera;

    /// <summary>
    /// Main camera pose saved in HideWindow and put back in RestoreWindow.
    /// </summary>
    private Vector3 cameraPosition;
    private Quaternion cameraRotation;

    /// <summary>
    /// Reads and writes the VR ship when mission data is set and the campaign ship otherwise, so
    /// the same screen serves both modes.
    /// </summary>
    private ShipBlueprint currentShip
    {
        get
        {
            if (LevelMetaData.CurrentMissionData != null)
            {
                return ShipBlueprint.CurrentVRShip;
            }
            else
            {
                return ShipBlueprint.CurrentCampainShip;
            }
        }
        set
        {
            if (LevelMetaData.CurrentMissionData != null)
            {
                ShipBlueprint.CurrentVRShip = value;
            }
            else
            {
                ShipBlueprint.CurrentCampainShip = value;
            }
        }
    }

    /// <summary>
    /// Both callbacks must be non-null. The preview camera has to exist before RenderSelectedShip
    /// and SetupModules, which both render with it.
    /// </summary>
    public void Show(ShipLoaded onShipSelected, Action onCancel, bool keepCurrentShip)
    {
        if (onShipSelected == null)
        {
            throw new System.ArgumentNullException("onShipSelected", "onShipSelected is null.");
        }
        if (onCancel == null)
        {
            throw new System.ArgumentNullException("onCancel", "onCancel is null.");
        }

        this.onShipSelected = onShipSelected;
        this.onCancel = onCancel;

        // In the campaign, SetupDefaultShip leaves an existing ship untouched, so only a VR
        // mission has its ship replaced when keepCurrentShip is false.
        if (!keepCurrentShip || currentShip == null)
        {
            SetupDefaultShip();
        }

        previewCamera = CreateTempCamera();
        RenderSelectedShip();
        SetupModules();

        inUse = true;
        skipInputOneFrame = true;

        EvtWidgetManager.AddWidget(guiWindow);
    }

    void HideWindow()
    {
        cameraPosition = Camera.mainCamera.transform.position;
        cameraRotation = Camera.mainCamera.transform.rotation;

        EvtWidgetManager.RemoveWidget(guiWindow);
    }

    void RestoreWindow()
    {
        Cursor.Visible = true;

        // Copy orientation back, because the Builder changed it.
        Camera.mainCamera.transform.position = cameraPosition;
        Camera.mainCamera.transform.rotation = cameraRotation;

        EvtWidgetManager.AddWidget(guiWindow);
    }

    /// <summary>
    /// Frees what Show created: the module widgets and textures and the preview camera. Because it
    /// ends in HideWindow, it also saves the current camera pose.
    /// </summary>
    void CloseWindow()
    {
        inUse = false;
        ClearModules();
        Destroy(previewCamera.gameObject);

        StopAllCoroutines();

        HideWindow();
    }

    void Awake()
    {
        // Settings are resolved once here, since CreateGUIObjects reads them straight away.
        settings = settingsLS;
        inUse = false;

        CreateGUIObjects();
    }

    void Update()
    {
        if (!inUse)
        {
            return;
        }

        UpdateGUIData();
        HandleInput();
    }

    void HandleInput()
    {
        if (disableInput)
        {
            // We don't want to handle any input while disableInput is active
            // since when the player wants to enter the ship edit mode, double-enter
            // can be triggered. This would result in the start of the game or later
            // in the return to main menu.
            // Also, we should ignore the current pressed key which should be set inactive.
            skipInputOneFrame = true;
            return;
        }

        // Consumes one frame of input after Show or builder mode, and reads no buttons during that
        // frame.
        if (skipInputOneFrame)
        {
            skipInputOneFrame = false;
            return;
        }

        if (Input.GetButtonDown("MenuAccept"))
        {
            AcceptSelectedShip();
        }

        if (Input.GetButtonDown("MenuCancel"))
        {
            Cancel();
        }
    }

    /// <summary>
    /// For a VR mission, loads the mission's DefaultShip if one is set and the generic default
    /// otherwise. For the campaign, loads the default only when no ship exists yet.
    /// </summary>
    void SetupDefaultShip()
    {
        if (LevelMetaData.CurrentMissionData != null)
        {
            if (LevelMetaData.CurrentMissionData.DefaultShip != null)
            {
                currentShip = ShipBlueprint.LoadVRShip(LevelMetaData.CurrentMissionData.DefaultShip);
            }
            else
            {
                currentShip = ShipBlueprint.LoadDefaultShip();
            }
        }
        else if (currentShip == null)
        {
            currentShip = ShipBlueprint.LoadDefaultShip();
        }
    }

    void CreateGUIObjects()
    {
        guiWindow = NewMainMenu.Window(settings.Window);
        guiWindowTitle = NewMainMenu.Label(settings.Title);
        guiShipBackground = NewMainMenu.Label(settings.ShipBackground);
        guiShipTitle = NewMainMenu.Label(settings.ShipTitle);
        guiShip = NewMainMenu.Label(settings.Ship);
        guiPartsBackground = NewMainMenu.Label(settings.PartsBackground);
        guiPartsHeader = NewMainMenu.Label(settings.PartsHeader);
        guiPartsArea = NewMainMenu.Label(settings.PartsArea);

        guiAcceptButton = NewMainMenu.Button(settings.AcceptButton);
        guiEditButton = NewMainMenu.Button(settings.EditButton);
        guiCancelButton = NewMainMenu.Button(settings.CancelButton);

        // Buttons call the same methods as the MenuAccept and MenuCancel keys, so both paths
        // behave alike.
        guiAcceptButton.Pressed += delegate
        {
            AcceptSelectedShip();
        };

        guiEditButton.Pressed += delegate
        {
            EditShip();
        };

        guiCancelButton.Pressed += delegate
        {
            Cancel();
        };

        // Add widget to menu
        guiWindow.AddWidget(guiWindowTitle);
        guiWindow.AddWidget(guiShipBackground);
        guiWindow.AddWidget(guiShipTitle);
        guiWindow.AddWidget(guiShip);
        guiWindow.AddWidget(guiPartsBackground);
        guiWindow.AddWidget(guiPartsArea);
        guiWindow.AddWidget(guiPartsHeader);
        guiWindow.AddWidget(guiAcceptButton);
        guiWindow.AddWidget(guiEditButton);
        guiWindow.AddWidget(guiCancelButton);
    }

    /// <summary>
    /// The texture is the label size minus ShipMargin, for example a 400x300 label with margin 20
    /// gives 380x280. Lights are switched for the render and then restored.
    /// </summary>
    void RenderSelectedShip()
    {
        // Render the ship and show it in the GUIBox.
        if (currentShip == null)
        {
            throw new System.InvalidOperationException("No ship is selected.");
        }

        int width = (int)guiShip.width - (int)settings.ShipMargin;
        int height = (int)guiShip.height - (int)settings.ShipMargin;

        Texture2D image = new Texture2D(width, height, TextureFormat.ARGB32, false);

        shipBuilder.SetLights();
        ShipPreview.RenderShipPreview(image, previewCamera, currentShip, shipRenderPosition.position);
        shipBuilder.RestoreLights();

        // Frees the previous rendered image on each re-render but never the image configured in
        // settings.
        if (guiShip.content.image != settings.Ship.Content.image)
        {
            Destroy(guiShip.content.image);
        }
        guiShip.content = new GUIContent(image);
    }

    /// <summary>
    /// A disabled camera does not render on its own each frame. It clears to a transparent colour
    /// so only the ship or module appears in the image.
    /// </summary>
    static Camera CreateTempCamera()
    {
        Camera temporaryCamera = Utility.CreateComponent<Camera>("ShipSelectionPreviewCamera");
        temporaryCamera.enabled = false;
        temporaryCamera.orthographic = true;
        temporaryCamera.clearFlags = CameraClearFlags.Color;
        temporaryCamera.backgroundColor = Color.clear;

        return temporaryCamera;
    }

    #region Module

    /// <summary>
    /// Lays modules out row by row in PartsColumns columns. For example, with 4 columns, PartsSize
    /// 64 and PartsOffset 8, module 5 sits in column 1 and row 1, at 72 px right of and 72 px below
    /// the area origin. One temporary render texture is shared by all modules and released at the
    /// end.
    /// </summary>
    void SetupModules()
    {
        List<ShipModuleSB> modules = GetSortedModules();
        guiPartsList = new List<Module>();

        RenderTexture renderTexture = RenderTexture.GetTemporary(settings.PartsSize, settings.PartsSize, 24, RenderTextureFormat.ARGB32);
        shipBuilder.SetLights();

        // Must be set before any Module is built, since the constructor reads it for modules with
        // a count of zero.
        Module.InfinityImage = settings.InfinityImage;

        Rect partsArea = settings.PartsArea.Position.GetPosition(EvtWidgetManager.AspectRatio);
        partsArea.x += settings.PartsAreaOffsetX;
        partsArea.y += settings.PartsAreaOffsetY;
        float totalPartSize = settings.PartsSize + settings.PartsOffset;

        for (int modNum = 0; modNum < modules.Count; modNum++)
        {
            float xCoord = partsArea.x + (modNum % settings.PartsColumns) * totalPartSize;
            float yCoord = partsArea.y + (modNum / settings.PartsColumns) * totalPartSize;
            int count = Profiles.ModuleTracker.GetTotalModuleCount(modules[modNum]);
            Texture2D image = RenderModule(previewCamera, renderTexture, modules[modNum]);

            Rect position = new Rect(xCoord, yCoord, settings.PartsSize, settings.PartsSize);
            Module newModule = new Module(position, count, guiWindow, image, settings.PartsBox, settings.PartsText);

            guiPartsList.Add(newModule);
        }

        shipBuilder.RestoreLights();

        RenderTexture.ReleaseTemporary(renderTexture);
    }

    void ClearModules()
    {
        foreach (Module m in guiPartsList)
        {
            m.Cleanup();
        }

        guiPartsList.Clear();
    }

    /// <summary>
    /// Renders into the shared render texture, then copies it into a new Texture2D through
    /// ReadPixels on the active render texture. The copy belongs to the Module and is destroyed in
    /// its Cleanup.
    /// </summary>
    Texture2D RenderModule(Camera previewCamera, RenderTexture renderTexture, ShipModuleSB module)
    {
        Texture2D result = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);

        ShipPreview.RenderModulePreview(renderTexture, previewCamera, module, moduleRenderPosition.position);
        RenderTexture.active = renderTexture;

        result.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        result.Apply();

        RenderTexture.active = null;

        return result;
    }

    /// <summary>
    /// Keeps the order given by Profiles.GetAvailableModules and only pulls out each entry's
    /// ShipModule.
    /// </summary>
    List<ShipModuleSB> GetSortedModules()
    {
        List<ShipBuilderModuleTracker.Module> trackerModules = Profiles.GetAvailableModules();
        List<ShipModuleSB> modules = new List<ShipModuleSB>(trackerModules.Count);

        foreach (ShipBuilderModuleTracker.Module m in trackerModules)
        {
            modules.Add(m.ShipModule);
        }

        return modules;
    }

    #endregion

    /// <summary>
    /// The window is closed before the callback runs, so the callback sees InUse false and the
    /// window already removed.
    /// </summary>
    void AcceptSelectedShip()
    {
        if (currentShip == null)
        {
            throw new System.InvalidOperationException("No ship is selected.");
        }

        acceptSound.Play();

        CloseWindow();
        onShipSelected(currentShip);
    }

    void EditShip()
    {
        if (currentShip == null)
        {
            throw new System.InvalidOperationException("No ship is selected.");
        }

        // The window is removed before the background image is rendered from the main camera.
        HideWindow();

        // A background texture is the screenshot we just took, which the Builder can use in its menu.
        Texture2D backgroundTexture = shipBuilder.RenderBackgroundImage(Camera.mainCamera);

        shipBuilder.EnterBuilderMode(OnShipModified, currentShip, null,
            Profiles.ModuleTracker.Mode, backgroundTexture);
    }

    /// <summary>
    /// Builder callback: the edited blueprint goes into the VR or campaign slot through
    /// currentShip, then the preview is rendered again and the window is shown.
    /// </summary>
    void OnShipModified(ShipBlueprint blueprint)
    {
        currentShip = blueprint;
        RenderSelectedShip();

        RestoreWindow();
    }

    void Cancel()
    {
        backSound.Play();

        CloseWindow();
        onCancel();
    }

    /// <summary>
    /// Re-applies the window, label and button settings every frame while the screen is in use.
    /// </summary>
    void UpdateGUIData()
    {
        VRScreen.UpdateWindow(guiWindow, settings.Window);
        VRScreen.UpdateLabel(guiWindowTitle, settings.Title);
        VRScreen.UpdateLabel(guiShipBackground, settings.ShipBackground);
        VRScreen.UpdateLabel(guiShipTitle, settings.ShipTitle);
        VRScreen.UpdateLabel(guiShip, settings.Ship);
        VRScreen.UpdateLabel(guiPartsBackground, settings.PartsBackground);
        VRScreen.UpdateLabel(guiPartsHeader, settings.PartsHeader);
        VRScreen.UpdateLabel(guiPartsArea, settings.PartsArea);
        VRScreen.UpdateButton(guiAcceptButton, settings.AcceptButton);
        VRScreen.UpdateButton(guiEditButton, settings.EditButton);
        VRScreen.UpdateButton(guiCancelButton, settings.CancelButton);
    }

    /// <summary>
    /// One cell of the parts grid: the module image in a box, with its count or the infinity image
    /// on top, both added to the parent window.
    /// </summary>
    class Module
    {
        public static Texture InfinityImage;

        EvtBox guiPartImage;

        EvtLabel guiText;

        EvtWindow parentWindow;

        public Module(Rect position, int moduleCount, EvtWindow parentWindow,
            Texture2D moduleImage, GUIStyle boxStyle, GUIStyle textStyle)
        {
            this.parentWindow = parentWindow;

            guiPartImage = new EvtBox();
            guiText = new EvtLabel();

            guiPartImage.content = new GUIContent(moduleImage);
            guiPartImage.position = position;
            guiPartImage.style = boxStyle;

            // A count of zero is shown as the infinity image instead of the number.
            if (moduleCount == 0)
            {
                guiText.content = new GUIContent(InfinityImage);
            }
            else
            {
                guiText.content = new GUIContent(moduleCount.ToString());
            }
            guiText.position = position;
            guiText.style = textStyle;

            parentWindow.AddWidget(guiPartImage);
            parentWindow.AddWidget(guiText);
        }

        public void Cleanup()
        {
            parentWindow.RemoveWidget(guiPartImage);
            parentWindow.RemoveWidget(guiText);
            // The image was created by RenderModule for this cell, so it is destroyed here with
            // the widgets.
            Destroy(guiPartImage.content.image);
        }
    }
}

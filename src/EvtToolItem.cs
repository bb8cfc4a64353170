using System;
using UnityEngine;

/// <summary>
/// We render the Binoc camera into this texture that we use as our GUI content.
/// This allows us to provide a preview of a given texture.
/// This widget allows you to choose this texture. Using the above your can achieve
/// a visualization of each ship module.
/// </summary>
public class EvtToolItem : EvtRepeatButton
{
    /// <summary>
    /// A square texture, also given a 24-bit depth buffer below.
    /// </summary>
    private int RenderTextureSize = 64;//dimensions of the texture to render into
    private Camera guiCamera = null;//camera that we will use to render into the texture

    /// <summary>
    /// We render the Binoc camera into this texture that we use as our GUI content.
    /// This allows us to provide a preview of a given texture.
    /// This widget allows you to choose this texture. Using the above your can achieve
    /// a visualization of each ship module.
    /// </summary>
    private RenderTexture renderTexture = null;

    /// <summary>
    /// The style to use when presenting a count message
    /// </summary>
    public GUIStyle TextOverlayStyle;

    /// <summary>
    /// THe style to use when presenting a count message when disbaled.
    /// </summary>
    public GUIStyle TextOverlayStyleDisabled;

    /// <summary>
    /// Gets the module associated with this button. Setup in the constructor.
    /// </summary>
    public ShipBuilderModuleTracker.Module Module;

    public float CameraOffset = -10;

    /// <summary>
    /// Designates the vertical dimension that the binoc camera will use to
    /// render the cabin into the texture. The horizontal dimension is calculated
    /// to produce a square texture for the camera so that it scales equally in both
    /// dimensions.
    /// </summary>
    public float CameraCabinOrthographicSize = 2;
    private GameObject cameraObject;//gameobject container

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="module">Module to initialize to</param>
    public EvtToolItem(ShipBuilderModuleTracker.Module module)
    {
        Module = module;
        //create a camera just like we do in the BinocularCamera class
        cameraObject = new GameObject("GUICameraToolTip");
        guiCamera = cameraObject.AddComponent(typeof(Camera)) as Camera;
        // Kept disabled so it renders only when UpdateGUI calls Render.
        guiCamera.enabled = false;
        guiCamera.orthographic = true;
        guiCamera.clearFlags = CameraClearFlags.SolidColor;
        // A transparent clear colour lets the button background show behind the preview.
        guiCamera.backgroundColor = Color.clear;
        renderTexture = new RenderTexture(
            RenderTextureSize,
            RenderTextureSize,
            24);

        guiCamera.targetTexture = renderTexture;

        // Placed once, offset along z from the module. Later moves of the module and later changes
        // to CameraOffset or CameraCabinOrthographicSize have no effect.
        Vector3 guiPos = module.ShipModule.transform.position;
        guiPos.z += CameraOffset;
        guiCamera.transform.position = guiPos;
        // Orthographic size is half the view height, so 2 shows 4 units vertically on the square
        // texture.
        guiCamera.orthographicSize = CameraCabinOrthographicSize;//just use what we're given for vertical distance in the cabin

        // The button shows the live render texture as its image.
        content = new GUIContent(renderTexture);

        //setup the button delegates
        Pressed += OnPress;
        Repeat += new ButtonEvent(EvtToolItem_Repeat);
        Released += new ButtonEvent(EvtToolItem_Released);
    }

    /// <summary>
    /// Hander for a released event.
    /// </summary>
    private void EvtToolItem_Released(IEvtWidget sender)
    {

    }

    /// <summary>
    /// Handler for a repeat event
    /// </summary>
    private void EvtToolItem_Repeat(IEvtWidget sender)
    {
    }


    /// <summary>
    /// Handler for a on press event.
    /// </summary>
    private void OnPress(IEvtWidget sender)
    {

    }

    /// <summary>
    /// Sets the content tooltip info for the widget.
    /// </summary>
    private void SetToolTip()
    {
        // Placed 8 pixels right of the item and unclipped, because EvtToolTip reads it outside
        // this item's group.
        Vector2 pos = new Vector2(position.x + position.width + 8, position.y);
        pos = GUIClip.Unclip(pos);//translate to unclipped position
        // Header format "type:x,y,w,h;text". Type 2 is GUIModule in EvtToolTip's TooltipType enum,
        // so the order of that enum must stay in step with this value.
        string toolTip = "2";//tooltip type: GUI module
        toolTip += ":{0},{1},{2},{3};";
        // Coordinates are truncated to ints. For example, pos (100.7, 40.2) with a 200x80 tooltip
        // gives "2:100,40,200,80;". TooltipText must not contain ';', which EvtToolTip rejects
        // beyond the first.
        toolTip = String.Format(toolTip,
            (int)pos.x, (int)pos.y,
            Module.ShipModule.TooltipWidth, Module.ShipModule.TooltipHeight);

        content.tooltip = toolTip + Module.ShipModule.TooltipText;
    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        SetToolTip();

        // Renders on every GUI pass, so the preview tracks the module.
        guiCamera.Render();//render the camera to the externally provided texture

        // Unlimited mode has no count label and always allows events.
        if (Profiles.ModuleTracker.Mode == ShipParts.Unlimited)
        {//no count needed in unlimited mode
            allowEvents = true;
            base.UpdateGUI();
            return;
        }

        string count = Module.ExpectedAvailable.ToString();

        // allowEvents is set before base.UpdateGUI on every path, so it always matches the current
        // count.
        if(Module.ExpectedAvailable > 0)
        {
            allowEvents = true;
            base.UpdateGUI();
            // Drawn after the button so the count overlays it.
            GUI.Label(position, count, TextOverlayStyle);
            return;
        }

        allowEvents = false;
        base.UpdateGUI();
        GUI.Label(position, count, TextOverlayStyleDisabled);
    }

    /// <summary>
    /// Update method for updating game play logic
    /// </summary>
    public override void Update()
    {
        base.Update();//base does all the updating
    }

    /// <summary>
    /// Destroys the render target and cleans up
    /// </summary>
    public void Cleanup()
    {
        UnityEngine.Object.Destroy(cameraObject);//destroys camera that was created
        // The texture is released before the object is destroyed.
        renderTexture.Release();//destroy the rendertarget that we rendered into    
        UnityEngine.Object.Destroy(renderTexture);
    }
}

using UnityEngine;

/// <summary>
/// Renders pictures of ships and modules for the menus: the ship or module is put in front of an orthographic camera
/// that frames its bounds, the camera renders into the target texture, and the temporary objects are removed.
/// </summary>
public static class ShipPreview
{
    /// <summary>
    /// The layer the temporary preview objects are put on, so that the preview camera sees only them.
    /// </summary>
    private const int PreviewLayer = 31;

    /// <summary>
    /// The distance between the camera and the front of the framed bounds.
    /// </summary>
    private const float CameraDistance = 10f;

    /// <summary>
    /// Renders the ship of the blueprint, built at the position, into the render texture.
    /// </summary>
    public static void RenderShipPreview(RenderTexture target, Camera camera, ShipBlueprint blueprint, Vector3 position)
    {
        GameObject ship = CreateShip(blueprint, position);

        camera.cullingMask = 1 << PreviewLayer;
        Render(target, camera, GetBounds(ship));

        Object.Destroy(ship);
    }

    /// <summary>
    /// Renders the ship of the blueprint, built at the position, into the texture.
    /// </summary>
    public static void RenderShipPreview(Texture2D target, Camera camera, ShipBlueprint blueprint, Vector3 position)
    {
        RenderTexture renderTexture = RenderTexture.GetTemporary(target.width, target.height, 24);

        RenderShipPreview(renderTexture, camera, blueprint, position);

        RenderTexture.active = renderTexture;
        target.ReadPixels(new Rect(0, 0, target.width, target.height), 0, 0);
        target.Apply();
        RenderTexture.active = null;

        RenderTexture.ReleaseTemporary(renderTexture);
    }

    /// <summary>
    /// Renders a ship in the scene into a new render texture as big as the ship appears through the main camera.
    /// The camera's culling mask is left as the caller set it.
    /// </summary>
    /// <param name="image">The rendered picture.</param>
    /// <param name="bounds">The world bounds of the ship, which the picture covers.</param>
    public static void RenderShipPreview(Camera camera, GameObject ship, SmoothCameraFollow mainCamera, out RenderTexture image, out Bounds bounds)
    {
        bounds = GetBounds(ship);

        Vector3 min = mainCamera.camera.WorldToScreenPoint(bounds.min);
        Vector3 max = mainCamera.camera.WorldToScreenPoint(bounds.max);
        int width = Mathf.Max(1, Mathf.RoundToInt(Mathf.Abs(max.x - min.x)));
        int height = Mathf.Max(1, Mathf.RoundToInt(Mathf.Abs(max.y - min.y)));

        image = new RenderTexture(width, height, 24);
        Render(image, camera, bounds);
    }

    /// <summary>
    /// Renders a copy of the module, put at the position, into the render texture.
    /// </summary>
    public static void RenderModulePreview(RenderTexture target, Camera camera, ShipModuleSB module, Vector3 position)
    {
        GameObject copy = Object.Instantiate(module.gameObject, position, module.transform.rotation) as GameObject;
        SetLayer(copy);

        camera.cullingMask = 1 << PreviewLayer;
        Render(target, camera, GetBounds(copy));

        Object.Destroy(copy);
    }

    /// <summary>
    /// Builds the ship of the blueprint from ship builder modules (no physics) under a new object at the position.
    /// </summary>
    private static GameObject CreateShip(ShipBlueprint blueprint, Vector3 position)
    {
        GameObject ship = new GameObject("ShipPreview");
        ship.transform.position = position;

        foreach (ShipBlueprint.ModuleBlueprint module in blueprint)
        {
            Transform part;
            if (module.Blueprint.GetShipPartType() == ShipPart.Cabin)
            {
                part = module.Blueprint.CreateShipBuilderCabin(ship.transform).transform;
            }
            else
            {
                part = module.Blueprint.CreateShipBuilderModule(ship.transform).transform;
            }

            part.localPosition = ShipBuilderGrid.GetWorldOffset(module.Offset);
        }

        SetLayer(ship);
        return ship;
    }

    /// <summary>
    /// Frames the bounds with the orthographic camera, looking along +Z, and renders into the target.
    /// </summary>
    private static void Render(RenderTexture target, Camera camera, Bounds bounds)
    {
        camera.targetTexture = target;
        camera.orthographic = true;
        camera.transform.rotation = Quaternion.identity;
        camera.transform.position = bounds.center - new Vector3(0f, 0f, bounds.extents.z + CameraDistance);
        camera.nearClipPlane = 0.1f;
        camera.farClipPlane = bounds.size.z + 2f * CameraDistance;
        camera.orthographicSize = Mathf.Max(bounds.extents.y, bounds.extents.x / camera.aspect);

        camera.Render();

        camera.targetTexture = null;
    }

    /// <summary>
    /// Gets the world bounds of all renderers of the object and its children.
    /// </summary>
    private static Bounds GetBounds(GameObject root)
    {
        Bounds bounds = new Bounds(root.transform.position, Vector3.zero);

        foreach (Component c in root.GetComponentsInChildren(typeof(Renderer)))
        {
            bounds.Encapsulate(((Renderer)c).bounds);
        }

        return bounds;
    }

    /// <summary>
    /// Puts the object and all its children, hidden ones too, on the preview layer.
    /// </summary>
    private static void SetLayer(GameObject root)
    {
        foreach (Component c in root.GetComponentsInChildren(typeof(Transform), true))
        {
            c.gameObject.layer = PreviewLayer;
        }
    }
}

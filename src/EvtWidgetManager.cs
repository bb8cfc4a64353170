/*
 * Holds one shared widget set and a virtual screen size chosen from the real screen's aspect
 * ratio. Initialize must run first because it creates the set. After that, Update and UpdateGUI
 * run each frame, and GUI code reads Width and Height to scale its layout.
 */
using UnityEngine;

public static class EvtWidgetManager
{

    private static AspectRatio aspectRatio;
    private static float width = 1024f;
    private static float height = 768f;
    private static int nextWindowID = 0;

    private static EvtScale scale = null;
    private static int tooltipWindowID;

    public static float Width
    {
        get { return width; }
    }

    public static float Height
    {
        get { return height; }
    }
    
    // only works for 4:3, 16:9 and 16:10 aspect ratios
    public static AspectRatio AspectRatio
    {
        get { return aspectRatio; }
    }
    
    public static void Initialize()
    {
        // Only the first call creates the set and reserves the tooltip window ID; later calls just
        // refresh the aspect ratio.
        if(scale == null)
        {
            scale = new EvtScale();
            tooltipWindowID = GetNewWindowID();
        }
        CalculateAspectRatio();

        GUIDialogs.Initialize();
    }
    
    public static void RemoveAllWidgets()
    {
        scale = new EvtScale();
    }
    
    public static void AddWidget(IEvtWidget widget)
    {
        scale.Add(widget);
    }
    
    public static void RemoveWidget(IEvtWidget widget)
    {
        scale.Remove(widget);
    }

    public static void UpdateGUI()
    {
        scale.UpdateGUI();

        TimedTooltip.CheckTooltip(tooltipWindowID);
        EvtWindow.ApplyFocus();
    }
    
    public static void Update()
    {
        CalculateAspectRatio();

        GUIDialogs.Update();
        scale.Update();
    }
    
    public static Vector2 TranslateToGlobal(Vector2 localPoint)
    {
        var oldMatrix = GUI.matrix;
        // An identity matrix keeps the current GUI scaling out of the conversion; the previous
        // matrix is restored afterward.
        GUI.matrix = Matrix4x4.identity;
        var result = GUIUtility.GUIToScreenPoint(localPoint);
        GUI.matrix = oldMatrix;
        return result;
    }
    
    public static Rect TranslateToGlobal(Rect localRect)
    {
        var localVec = new Vector2(localRect.x, localRect.y);
        var globalVec = TranslateToGlobal(localVec);
        var result = new Rect(globalVec.x, globalVec.y, localRect.width, localRect.height);
        return result;
    }

    public static int GetNewWindowID()
    {
        // Post-increment means the first ID is 0, and IDs are never handed out twice.
        return nextWindowID ++;
    }

    private static void CalculateAspectRatio()
    {
        // Example: 1920×1080 gives 1.778, within 0.05 of 16:9, so 1280×720; 1440×900 gives 1.6, so
        // 1280×800. Any other ratio falls to 1024×768, including a NaN or infinite one from a zero
        // height.
        float ratio = (float) Screen.width / Screen.height;
        if (System.Math.Abs(ratio - 16.0f / 9.0f) < 0.05f) // 16:9
        {
            aspectRatio = global::AspectRatio.A16_9;
            width = 1280;
            height = 720;
        }
        else if (System.Math.Abs(ratio - 16.0f / 10.0f) < 0.05f) // 16:10
        {
            aspectRatio = global::AspectRatio.A16_10;
            width = 1280;
            height = 800;
        }
        else // 4:3
        {
            aspectRatio = global::AspectRatio.A4_3;
            width = 1024;
            height = 768;
        }
    }
}

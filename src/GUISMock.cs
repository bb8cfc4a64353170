/*
 * Editor preview that draws a screen layout asset without entering play mode. Each GUI pass picks
 * the virtual size from the screen's aspect ratio, scales the GUI matrix to match, and draws the
 * asset's label setups found by reflection.
 */
using UnityEngine;
using System.Reflection;

[ExecuteInEditMode]
public class GUISMock : MonoBehaviour {
    
    public      AspectRatio CurrentAspectRatio;
    public      float       Width;
    public      float       Height;
    
    public      GUISBase    GuiScreen = null;
    
    private void Mock(object o)
    {
        var fields = o.GetType().GetFields();
        
        
        
        foreach(var field in fields)
        {
            // This is an exact type match, so subclasses such as GUILevelItemSetup and other setup
            // types like GUIWindowSetup are not drawn.
            if(field.FieldType == typeof(GUIBaseSetup))
            {
                var setup = field.GetValue(o) as GUIBaseSetup;
                
                GUI.Label(setup.Position.GetPosition(CurrentAspectRatio), setup.Content, setup.Style);
            }
        }
    }
    
    private void CalculateAspectRatio()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        // Uses the same thresholds and sizes as EvtWidgetManager, but the result goes into this
        // component's own fields.
        if (Mathf.Abs(aspectRatio - 16.0f/9.0f) < 0.05f) // 16:9
        {
            CurrentAspectRatio = AspectRatio.A16_9;
            Width = 1280;
            Height = 720;
        }
        else if (Mathf.Abs(aspectRatio - 16.0f/10.0f) < 0.05f) // 16:10
        {
            CurrentAspectRatio = AspectRatio.A16_10;
            Width = 1280;
            Height = 800;
        }
        else // 4:3
        {
            CurrentAspectRatio = AspectRatio.A4_3;
            Width = 1024;
            Height = 768;
        }
    }
    
    void OnGUI()
    {
        CalculateAspectRatio();
        
        Matrix4x4 old = GUI.matrix;
        
        Matrix4x4 oldMatrix = GUI.matrix;
        // Example: a 1920×1080 view maps to 1280×720, giving a scale of 1.5 on both axes.
        var scale = new Vector3(Screen.width / Width, Screen.height / Height, 1f);
        GUI.matrix = oldMatrix * Matrix4x4.Scale(scale);
        
        if(GuiScreen != null)
            Mock(GuiScreen);
        
        GUI.matrix = old;
    }
}

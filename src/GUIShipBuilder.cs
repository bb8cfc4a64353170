/*
 * Draws three boxes from fixed rectangles with one shared text, each in a named style of the
 * assigned skin.
 */
using UnityEngine;

public class GUIShipBuilder : MonoBehaviour
{    
    public string content;
    public GUISkin skin;
    
    public Rect modulePos;
    public Rect toolsPos;
    public Rect backgroundPos;
    void Start()
    {
    }
    
    void Update()
    {
    }
    
    void OnGUI()
    {
        GUI.skin = skin;
        // The background is drawn first so the later boxes appear on top of it.
        GUI.Box(backgroundPos, content, "background");
        GUI.Box(toolsPos, content, "tools");
        GUI.Box(modulePos, content, "modules");
    }
}

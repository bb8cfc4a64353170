/*
 * Connects the static widget manager to Unity's loop: Awake initializes and empties it, and Update
 * and OnGUI forward each frame.
 */
using UnityEngine;

public class EvtWidgetManagerComponent : MonoBehaviour
{
    void Awake()
    {
        EvtWidgetManager.Initialize();
        EvtWidgetManager.RemoveAllWidgets();
    }
    
    void Start ()
    {
	}
    
    void Update ()
    {
        EvtWidgetManager.Update();
	}
    
    void OnGUI()
    {
        GUI.depth = (int)GUIUpdateOrder.WidgetManager;
        EvtWidgetManager.UpdateGUI();
    }
}

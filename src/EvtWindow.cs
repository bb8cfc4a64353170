using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A window widget 
/// </summary>
public class EvtWindow : BaseWidget 
{
    /// <summary>
    /// The title content to use. 
    /// </summary>
    public GUIContent TitleContent;

    /// <summary>
    /// The window style. This should include the title bar graphic.
    /// </summary>
    public GUIStyle WindowStyle;

    /// <summary>
    /// Control if a window is movable based on the first graphic in the style (0,0)-(WindowWidth,21)
    /// </summary>
    public bool Movable;

    /// <summary>
    /// Unique ID for this window. This setup in the constructor.
    /// </summary>
    private int id;

    #region Focus
    /// <summary>
    /// Static focus params should be applied to ALL windows. That is when when 'ApplyFocus' is called a
    /// focus request may be applied to any of the windows.
    /// </summary>
    private static bool setFocus = false;//set to true when a window is applying focus
    /// <summary>
    /// These statics are shared by all windows. Only the last SetFocus or MoveToBack before
    /// ApplyFocus takes effect.
    /// </summary>
    private static int windowToFocus;//contains the id of the window. All windows set this, but only the the last window will actually be be using it.

    private static bool moveToBack = false;
    private static int windowToMoveToBack;

    #endregion

    /// <summary>
    /// List of widgets to this window.
    /// </summary>
    private List<IEvtWidget> widgets;

    /// <summary>
    /// Constructor
    /// </summary>
    public EvtWindow()
    {
        // GUI.Window needs this id to be distinct from every other window's.
        this.id = EvtWidgetManager.GetNewWindowID();
        widgets = new List<IEvtWidget>();
        // The TooltipSkip tooltip keeps TimedTooltip from timing this window's title.
        TitleContent = new GUIContent(string.Empty, TimedTooltip.TooltipSkip);//always skip timer for the module grid tool tip
        Movable = false;
        WindowStyle = new GUIStyle();
        // Set through the property so the value is clamped.
        Fade = 1;
    }

    /// <summary>
    /// Gets the ID for this window.
    /// </summary>
    public int ID
    {
        get { return id; }
    }

    private float fade;
    /// <summary>
    /// Defines the alpha value to apply to all part of this window graphic. This is
    /// clamped between 0 and 1. Default is 1.
    /// </summary>
    public float Fade
    {
        get { return fade; }
        // Out-of-range values are clamped, so 1.5 becomes 1 and -0.2 becomes 0.
        set { fade = Mathf.Clamp01(value); }
    }

    #region Widget List
    /// <summary>
    /// Adds a widget
    /// </summary>
    /// <param name="widget"></param>
    public void AddWidget(IEvtWidget widget)
    {
        // Null is rejected. Duplicates are not checked, and a duplicate is updated and drawn once
        // per entry.
        if (widget == null)
        {
            throw new ArgumentNullException("widget");
        }

        widgets.Add(widget);
    }

    /// <summary>
    /// Removes a widget
    /// </summary>
    /// <param name="widget"></param>
    public void RemoveWidget(IEvtWidget widget)
    {
        // Removes only the first occurrence; a widget not in the list is ignored.
        widgets.Remove(widget);
    }
    #endregion

    /// <summary>
    /// Call this to request this window recieve focus. This can be used
    /// to flash this window to the top of others, or to grab input focus.
    /// It must be called outside 'UpdateGUI' It can be called during any 
    /// game play frame.
    /// 
    /// <remarks>
    /// The last window that calls this method within an update loop 'wins'.
    /// Calling it multiple times does nothing extra and only the last 
    /// call is processed when 'ApplyFocus' is called.
    /// </remarks>
    /// </summary>
    public void SetFocus()
    {
        setFocus = true;
        windowToFocus = id;
    }

    /// <summary>
    /// Sends this window to the back
    /// </summary>
    public void MoveToBack()
    {
        moveToBack = true;
        windowToMoveToBack = id;
    }

    /// <summary>
    /// Applies window focus commands. This method should be called after
    /// all windows have been processed for game play logic and laying out GUI updates.
    /// </summary>
    public static void ApplyFocus()
    {
        // Acts only during the Layout event. Requests stay pending until one arrives.
        if (Event.current.type != EventType.Layout)
        {
            return;
        }

        // Move-to-back is applied before focus, so a window that asked for both ends up in front.
        if (moveToBack)
        {
            GUI.BringWindowToBack(windowToMoveToBack);
            moveToBack = false;
        }
        if (setFocus)
        {
            GUI.BringWindowToFront(windowToFocus);
            GUI.FocusWindow(windowToFocus);
            setFocus = false;
        }
    }

    /// <summary>
    /// Update this window.
    /// </summary>
    public override void Update()
    {

        //copy the list of widgets incase some where added or removed while processing the code
        List<IEvtWidget> tempWidgets = new List<IEvtWidget>(widgets);
        // Iterates a copy, so widgets added during this pass run from the next pass and removed
        // ones still run this pass.
        foreach (IEvtWidget widget in tempWidgets)
        {
            if (widget.enabled)
            {
                widget.Update();
            }
        }


    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        //Copy the original GUI color
        Color originalGUIColor = GUI.color;

        //Compute a new GUI color from the original one
        Color newGUIColor = new Color(originalGUIColor.r, originalGUIColor.g, originalGUIColor.b, fade);

        // Alpha is replaced by fade, not multiplied, and the original colour is restored
        // afterwards.
        GUI.color = newGUIColor;
        if (WindowStyle != null)
        {
            // GUI.Window returns the dragged rect. Storing it through position raises
            // PositionChanged on every call.
            position = GUI.Window(id,

                position,

                WindowMethod,

                TitleContent, WindowStyle);

        }
        else
        {

            // A null style uses the skin's default window style.
            position = GUI.Window(id,

                        position,

                        WindowMethod,

                        TitleContent);
        }

        //Restore original GUI color
        GUI.color = originalGUIColor;
    }

    /// <summary>
    /// Window function. Only handles updating the GUI for this window and its child widgets.
    /// </summary>
    /// <param name="windowID">Current window ID.</param>
    private void WindowMethod(int windowID)
    {
        //Copy the original GUI color
        Color originalGUIColor = GUI.color;

        //Compute a new GUI color from the original one
        Color newGUIColor = new Color(originalGUIColor.r, originalGUIColor.g, originalGUIColor.b, fade);

        // The window function applies the fade itself rather than relying on the colour set around
        // GUI.Window.
        GUI.color = newGUIColor;

        //copy the list of widgets incase some where added or removed while processing the code
        List<IEvtWidget> tempWidgets = new List<IEvtWidget>(widgets);
        foreach (IEvtWidget widget in tempWidgets)
        {
            if (widget.enabled)
            {
                widget.UpdateGUI();
            }
        }

        //always check for timed tool tips
        TimedTooltip.CheckTooltip(windowID);

        //drag indicating that we can move the window
        if (Movable)
        {
            //Make the windows be draggable.
            GUI.DragWindow();
        }

        //Restore original GUI color
        GUI.color = originalGUIColor;
    }
}

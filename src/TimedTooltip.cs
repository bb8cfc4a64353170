using UnityEngine;

/// <summary>
/// Delayed tooltips of the Evt widgets. A tooltip that starts with TooltipPrefix is a global tooltip:
/// once the mouse has rested on its control for the delay set in the GlobalGUIData asset, its text is
/// shown beside the cursor in a tooltip window over all other windows. A click hides it until the mouse
/// rests on another one. Other tooltips are left to the widgets that read GUI.tooltip themselves (EvtToolTip).
/// </summary>
public static class TimedTooltip
{
    /// <summary>
    /// Starts a global tooltip; the text after it is what is shown.
    /// </summary>
    public const char TooltipPrefix = '~';

    /// <summary>
    /// A global tooltip with no text. Put on a control (a window) so that the mouse over it shows no
    /// timed tooltip, not even one of a control behind it, and is not read as a tooltip by other tooltippers.
    /// </summary>
    public const string TooltipSkip = "~";

    private static GlobalGUIData settings;

    private static bool topLevelNext;//set once the top level widgets are drawn: the next check is the top level one
    private static string windowTooltip;//global tooltip found in a window during the last pass, null for none

    private static string current = string.Empty;//text of the global tooltip the mouse rests on
    private static float restStart;//when the mouse came to rest on it
    private static bool dismissed;//true after a click, until the mouse rests on another tooltip
    private static Rect windowRect;//where the tooltip window is shown

    /// <summary>
    /// Tells if a tooltip belongs to this timed tooltip system.
    /// </summary>
    public static bool IsGlobalTooltip(string tooltip)
    {
        return tooltip.Length > 0 && tooltip[0] == TooltipPrefix;
    }

    /// <summary>
    /// Called by EvtScale when the top level widgets are drawn: the next check is the one of the top level.
    /// </summary>
    internal static void TopLevelDrawn()
    {
        topLevelNext = true;
    }

    /// <summary>
    /// Checks GUI.tooltip for a global tooltip. Call it after the widgets of each window, inside the window
    /// function with the window's ID: the tooltip found there is kept for the top level. Call it once at the
    /// top level after all widgets, with the ID kept for the tooltip window: it times the tooltip under the
    /// mouse and shows it in that window once it is due.
    /// </summary>
    /// <param name="windowID">The window being drawn, or at the top level the ID of the tooltip window.</param>
    public static void CheckTooltip(int windowID)
    {
        bool topLevel = topLevelNext;
        topLevelNext = false;

        string tooltip = IsGlobalTooltip(GUI.tooltip) ? GUI.tooltip : null;
        if (!topLevel)
        {
            if (Event.current.type != EventType.Layout && tooltip != null)
            {
                windowTooltip = tooltip;
            }
            return;
        }

        if (settings == null)
        {
            settings = Resources.Load("Data/GlobalGUIData", typeof(GlobalGUIData)) as GlobalGUIData;
        }

        if (Event.current.type != EventType.Layout)
        {
            //windows are drawn over the top level, so a tooltip found in one wins
            string found = (windowTooltip ?? tooltip ?? TooltipSkip).Substring(1);
            windowTooltip = null;

            if (found != current)
            {
                current = found;
                restStart = Time.realtimeSinceStartup;
                dismissed = false;
            }
        }

        //a click hides the tooltip from the frame's first pass on, so its window never takes the click
        if (Input.GetMouseButtonDown(0))
        {
            dismissed = true;
        }

        if (current.Length > 0 && !dismissed && Time.realtimeSinceStartup - restStart >= settings.TolltipDelay)
        {
            ShowTooltipWindow(windowID);
        }
    }

    /// <summary>
    /// Shows the tooltip window beside the cursor, wrapped to the maximum tooltip width.
    /// </summary>
    private static void ShowTooltipWindow(int windowID)
    {
        GUIStyle style = settings.Skin.GetStyle(settings.TooltipStyle);
        GUIContent content = new GUIContent(current);
        float width = Mathf.Min(style.CalcSize(content).x, settings.TooltipMaxWidth);

        Vector2 mouse = Event.current.mousePosition;
        windowRect = new Rect(
            mouse.x + settings.TooltipCursorOffset.x,
            mouse.y + settings.TooltipCursorOffset.y,
            width,
            style.CalcHeight(content, width));

        GUI.Window(windowID, windowRect, TooltipWindowMethod, GUIContent.none, GUIStyle.none);
        GUI.BringWindowToFront(windowID);
    }

    /// <summary>
    /// Window function of the tooltip window.
    /// </summary>
    private static void TooltipWindowMethod(int windowID)
    {
        GUI.Box(new Rect(0, 0, windowRect.width, windowRect.height), current, settings.Skin.GetStyle(settings.TooltipStyle));
    }
}

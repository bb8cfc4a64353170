using System;
using UnityEngine;

/// <summary>
/// This draws the Tooltips for all use of the Evet widgets in the module builder.
/// </summary>
public class EvtToolTip : BaseWidget 
{
    #region TooltipTypes
    /// <summary>
    /// The type of tooltips that can be displayed
    /// </summary>
    private enum TooltipType
    {
        /// <summary>
        /// A tooltip on the toolbar
        /// </summary>
        Toolbar,

        /// <summary>
        /// A tooltip over a module in the grid
        /// </summary>
        GridModule,

        /// <summary>
        /// A tooltip within the GUI over a module.
        /// </summary>
        GUIModule
    }
    #endregion

    /// <summary>
    /// Controller for showing cursor and modules
    /// </summary>
    public ShipBuilderController Controller;

    /// <summary>
    /// Gets the positioning helper for the grid
    /// </summary>
    public ShipBuilderGrid Grid;

    /// <summary>
    /// Tooltip settings for the Grid Modules
    /// </summary>
    public TooltipSettings TooltipGridModules = null;

    /// <summary>
    /// Tooltip settings for the GridModules
    /// </summary>
    public TooltipSettings TooltipGUIModules = null;

    /// <summary>
    /// Tooltip settings for the toolbar
    /// </summary>
    public TooltipSettings TooltipToolbar = null;

    /// <summary>
    /// Disbales showing tooltip
    /// </summary>
    public static bool Disable = false;

    /// <summary>
    /// Constructor
    /// </summary>
    public EvtToolTip()
    {

    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        ShowTooltip();
    }

    /// <summary>
    /// Shows the Tool Tipper
    /// </summary>
    private void ShowTooltip()
    {
        // A selected module or the static Disable flag suppresses all tooltips.
        if (Controller.HasModulesSelected || Disable)
        {//tooltipper should not update or be shown while we have a selected module
            return;
        }

        string tooltip = string.Empty;
        // Tooltips that TimedTooltip treats as global are left for it and ignored here.
        if (GUI.tooltip != string.Empty && !TimedTooltip.IsGlobalTooltip(GUI.tooltip))
        {
            tooltip = GUI.tooltip;
        }
        if (tooltip == string.Empty)
        {
            //no tooltip to show
            return;
        }

        // Expected form is "header;text" with exactly one ';'. More than one ';' throws.
        string[] splitHeader = tooltip.Split(new char[] { ';' });//used for splitting the tooltip into the header and actual tooltip text
        if (splitHeader.Length > 2)
        {
            throw new Exception("Invalid use of ';' in tooltip string");
        }

        // Header element 0 is the numeric type and element 1 holds the position data.
        string[] splitTooltipHeader = splitHeader[0].Split(new char[] { ':' });//splits tooltip header that that we can process it.
        string tooltipText = splitHeader[1];

        TooltipType type = GetTooltipType(splitTooltipHeader);
        switch (type)
        {
            case TooltipType.Toolbar:
                ShowToolbarTooltip(splitTooltipHeader, tooltipText);
                break;
            case TooltipType.GridModule:
                ShowGridModuleTooltip(splitTooltipHeader, tooltipText);
                break;
            case TooltipType.GUIModule:
                ShowGUIModuleTooltip(splitTooltipHeader, tooltipText);
                break;
            default:
                throw new Exception("Invalid tool tip type in header");
        }
    }

    /// <summary>
    /// Gets the type of tooltip
    /// </summary>
    /// <param name="tooltipHeader">Header string array that would proceed the tooltip in annotation.
    /// formatted: toolTipType:positionLocation,tooltipText.</param>
    /// <returns>Script tooltip type</returns>
    private TooltipType GetTooltipType(string[] tooltipHeader)
    {
        // int.Parse throws on a non-numeric type. The enum cast accepts any number, so unknown
        // values reach the default case and throw there.
        return (TooltipType)(int.Parse(tooltipHeader[0]));//first element of header is the type of tooltip this is
    }

    /// <summary>
    /// Gets the grid positions from the string.
    /// </summary>
    /// <param name="positionStr">Formatted: (x,z)</param>
    /// <returns>Point that represents the position.</returns>
    private Point GetPosition(string positionStr)
    {
        // Accepts "(x,z)" or "x,z" and takes the first and last parts, so "(3,0,5)" gives (3,5).
        char[] removeChars = new char[] { '(', ')' };
        positionStr = positionStr.Trim(removeChars);//trim leading and following parentheses -> pos = x,z with no parentheses

        string[] splitPosition = positionStr.Split(new char[] { ',' });

        int x = int.Parse(splitPosition[0]);
        int z = int.Parse(splitPosition[splitPosition.Length - 1]);

        Point p = new Point(x, z);
        return p;
    }

    /// <summary>
    /// Gets a rect that was encoded int he tooltip
    /// </summary>
    /// <param name="positionStr">Encoded Rect</param>
    /// <returns>The rect</returns>
    private Rect GetRect(string positionStr)
    {
        //format x,y,width,height

        string[] splitPosition = positionStr.Split(new char[] { ',' });

        // Needs four integers in the order written by EvtToolItem.SetToolTip: x,y,width,height.
        int x = int.Parse(splitPosition[0]);
        int y = int.Parse(splitPosition[1]);
        int width = int.Parse(splitPosition[2]);
        int height = int.Parse(splitPosition[3]);

        Rect rc = new Rect(x, y, width, height);
        return rc;
    }

    /// <summary>
    /// Shows a tooltip on the toolbar.
    /// </summary>
    /// <param name="tooltipHeader">Tooltip header</param>
    /// <param name="tooltipText">Ultimate tooltip text</param>
    private void ShowToolbarTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point windowPosition = Cursor.GUIPosition;
        // The header is not used; the window sits 16 GUI pixels below the cursor.
        windowPosition.y += 16; //move it down a bit from the cursor position

        ShowTooltipWindow(windowPosition, TooltipToolbar, tooltipText);
    }

    /// <summary>
    /// Shows a tooltip over a module on the grid.
    /// </summary>
    /// <param name="tooltipHeader">Tooltip header</param>
    /// <param name="tooltipText">Ultimate tooltip text</param>
    private void ShowGridModuleTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point p = GetPosition(tooltipHeader[1]);
        Vector3 worldPos = Grid.GetWorldPosition( p );
        
        //offset it from the spot on the grid
        worldPos.x += 1f;
        // The world point is nudged by 1 on x and y so the window does not cover the grid cell.
        worldPos.y += 1f;

        //get the GUI position
        Point guiWindowPosition = new Point(Camera.main.WorldToScreenPoint(worldPos));//convert to screen position
        // Screen y runs up from the bottom while GUI y runs down from the top.
        guiWindowPosition.y = Screen.height - guiWindowPosition.y;//flip y and convert to a GUI position


        // Converts to the manager's GUI resolution. For example, screen 1920x1080 with a 1280x720
        // GUI maps (960, 810) to (640, 540).
        guiWindowPosition.x = (int)((float)guiWindowPosition.x / Screen.width * EvtWidgetManager.Width); //scale to the GUI coords we use
        guiWindowPosition.y = (int)((float)guiWindowPosition.y / Screen.height * EvtWidgetManager.Height);
    
        ShowTooltipWindow(guiWindowPosition, TooltipGridModules, tooltipText);
    }

    /// <summary>
    /// Shows a tooltip over a module on the GUI.
    /// </summary>
    /// <param name="tooltipHeader">Tooltip header</param>
    /// <param name="tooltipText">Ultimate tooltip text</param>
    private void ShowGUIModuleTooltip(string[] tooltipHeader, string tooltipText)
    {
        Rect encodedRect = GetRect(tooltipHeader[1]);

        // Uses the encoded width and height rather than the settings' window size.
        ShowTooltipWindow(encodedRect, TooltipGUIModules, tooltipText);//put it at the position set
    }

    /// <summary>
    /// Shows the tooltip at a specified position that is the upper left corner of the window.
    /// The window automatically resizes to fit
    /// </summary>
    /// <param name="windowPosition">Position for the upper left corner of the tooltip window.</param>
    /// <param name="settings">Settings to use for tooltip</param>
    /// <param name="tooltipText">Contains the actual text for the tooltip.</param>
    private void ShowTooltipWindow(Point windowPosition, TooltipSettings settings, string tooltipText)
    {
        // Window size comes from the settings; only the corner comes from the caller.
        Rect windowRect = new Rect(
            windowPosition.x,
            windowPosition.y,
            settings.WindowWidth,
            settings.WindowHeight);

        ShowTooltipWindow(windowRect, settings, tooltipText);
    }

    /// <summary>
    /// Shows the tooltip at a specified position that is the upper left corner of the window.
    /// The window automatically resizes to fit
    /// </summary>
    /// <param name="windowRect">Window rect</param>
    /// <param name="settings">Settings to use for tooltip</param>
    /// <param name="tooltipText">Contains the actual text for the tooltip.</param>
    private void ShowTooltipWindow(Rect windowRect, TooltipSettings settings, string tooltipText)
    {
        // After opening the group, zeroing x and y makes the box fill it. The group clips rows
        // that run past the window height.
        GUI.BeginGroup(windowRect);
        windowRect.x = 0;
        windowRect.y = 0;

        GUI.Box(windowRect, GUIContent.none, settings.WindowStyle);

        
        // '|' separates rows. The first row uses the heading style and the rest the text style,
        // e.g. "Title|Line one|Line two".
        string[] toolTipASplit = tooltipText.Split( new char[] { '|' } );

        float positionY = 0;
        GUIStyle style = settings.HeadingStyle;
        for( int i = 0 ; i < toolTipASplit.Length ; i++ )
        {
            // Each row's height is measured at the window width, so wrapped text pushes later rows
            // down.
            float rowHeight = style.CalcHeight(new GUIContent(toolTipASplit[i]), settings.WindowWidth);
            Rect rowRect = new Rect(
                0,
                positionY,
                settings.WindowWidth,
                rowHeight);



            GUI.Label(rowRect, toolTipASplit[i], style);
            
            positionY += rowHeight;

            style = settings.TextStyle;// only apply to heading then switch to text style
        }


        GUI.EndGroup();
    }
}

using UnityEngine;

/// <summary>
/// A tool group is a header with an EvtToolGrid widget
/// </summary>
public class EvtToolGroup : BaseWidget
{
    /// <summary>
    /// Header widget
    /// </summary>
    public EvtToolHeader Header;

    /// <summary>
    /// Grid for showing items.
    /// </summary>
    public EvtToolGrid Grid;

    /// <summary>
    /// Constructor
    /// </summary>
    public EvtToolGroup()
    {
        Header = new EvtToolHeader();
        Grid = new EvtToolGrid();
    }

    /// <summary>
    /// Update game plays logic.
    /// </summary>
    public override void Update()
    {
        Header.Update();
        Grid.Update();
    }

    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        // The active skin must define a "modules" style; its padding sets the content inset.
        GUIStyle moduleSkin = GUI.skin.FindStyle("modules");//get the padding info

        //header group - allows us to call 0,0 for each 
        Rect headerClientRect = new Rect(
            position.x,
            position.y,
            position.width,
            position.height); ;

        // Everything inside this group is positioned relative to the widget's own top-left corner.
        GUI.BeginGroup(headerClientRect, new GUIStyle("modules")); //module skin creates the tab plus the padding area

        //content area
        Rect contentRect = new Rect(
            0 + moduleSkin.padding.left,
            0 + moduleSkin.padding.top,
            position.width - (moduleSkin.padding.right + moduleSkin.padding.left),
            position.height - (moduleSkin.padding.bottom + moduleSkin.padding.top));
            
        GUI.BeginGroup(contentRect, new GUIStyle("box")); //box skin zeroes out all padding

        //set the position based on our padding
        Grid.position = new Rect(
            0,
            0,
            position.width - (moduleSkin.padding.right + moduleSkin.padding.left),
            position.height - (moduleSkin.padding.bottom + moduleSkin.padding.top));


        Grid.UpdateGUI();

        // Each EndGroup closes one BeginGroup above; the two must stay paired.
        GUI.EndGroup();
        GUI.EndGroup();

        // Drawn after both groups close, in the caller's coordinates, so the header paints over
        // the padded area.
        Header.position = new Rect(
                    position.x,
                    position.y,
                    position.width,
                    position.height); ;
        
        Header.UpdateGUI();
    }

    /// <summary>
    /// Gets the actual client size of the items in the grid from this widget.
    /// </summary>
    /// <param name="width">Use this width to compute the Client Size that would be created with the given width</param>
    /// <returns>Client rect</returns>
    public Rect GetClientSize(float width)
    {
        GUIStyle moduleSkin = GUI.skin.FindStyle("modules");//get the padding info
        // Width shrinks by the horizontal padding before measuring, height grows by the vertical
        // padding, and the returned width excludes padding.
        Rect gridRc = Grid.GetClientSize(width - (moduleSkin.padding.right + moduleSkin.padding.left));
        gridRc.height += moduleSkin.padding.bottom + moduleSkin.padding.top;
        return gridRc;
    }
}

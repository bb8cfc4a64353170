using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A basic item grid for IEvtWidgets
/// </summary>
public class EvtWidgetGrid : BaseWidget
{
    /// <summary>
    /// List of item to display in the grid
    /// </summary>
    public readonly List<IEvtWidget> Items;

    /// <summary>
    /// Minimum width of the items.
    /// </summary>
    public float ItemWidth;

    /// <summary>
    /// Minimum height of the items
    /// </summary>
    public float ItemHeight;

    /// <summary>
    /// The spacing applied around each item.
    /// </summary>
    public float ItemSpacing;

    /// <summary>
    /// Constructor
    /// </summary>
    public EvtWidgetGrid()
    {
        Items = new List<IEvtWidget>();
        ItemWidth = 64;
        ItemHeight = 64;
        ItemSpacing = 8;
    }

    /// <summary>
    /// Update method for updating game play logic
    /// </summary>
    public override void Update()
    {
        foreach (IEvtWidget item in Items)
        {
            item.Update();
        }
    }


    /// <summary>
    /// Perform GUI updates.
    /// </summary>
    public override void UpdateGUI()
    {
        // Same wrap rule as EvtToolGrid: the test after advancing decides where the next item
        // goes.
        float x = 0;
        float y = 0;

        foreach (IEvtWidget item in Items)
        {
            Rect itemRc = new Rect(x, y, ItemWidth, ItemHeight);

            x += ItemWidth + ItemSpacing;
            if (x + ItemWidth >= position.width)
            {
                x = 0;
                y += ItemHeight + ItemSpacing;
            }

            // The group makes each item draw at 0,0 relative to its own cell.
            GUI.BeginGroup(itemRc);
            item.position = new Rect(0, 0, ItemWidth, ItemHeight);
            item.UpdateGUI();
            GUI.EndGroup();

        }

    }

    /// <summary>
    /// Gets the actual client size of the items in the grid from this widget
    /// </summary>
    /// <param name="width">Use this width to compute the clientsize that would be created with the given width</param>
    /// <returns></returns>
    public Rect GetClientSize(float width)
    {
        // Must follow the same wrap rule as UpdateGUI so the measured size matches what is drawn.
        float x = 0;
        float y = 0;


        Rect result = new Rect();
        // Unlike EvtToolGrid, zero items measure as an empty rect.
        for (int i = 0; i < Items.Count; i++)
        {
            result.width = Mathf.Max(result.width, x + ItemWidth);
            result.height = Mathf.Max(result.height, y + ItemHeight);

            x += ItemWidth + ItemSpacing;
            if (x + ItemWidth >= width)
            {
                x = 0;
                y += ItemHeight + ItemSpacing;
            }
        }

        return result;
    }
}

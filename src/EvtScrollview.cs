using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrollview event
/// </summary>
public delegate void ScrollviewEvent(EvtScrollview sender, Vector2 scrollPosition);

/// <summary>
/// A scroll view widget holding other widgets. The widgets are placed in the content rect,
/// which is scrolled inside the position of the scroll view.
/// </summary>
public class EvtScrollview : BaseWidget
{
    /// <summary>
    /// The area inside the scroll view that holds the widgets. With autoResize it is sized to fit them.
    /// </summary>
    public Rect contentRect;

    /// <summary>
    /// The scroll position within the content rect.
    /// </summary>
    public Vector2 scrollPosition;

    /// <summary>
    /// True to size the content rect to the widgets it holds.
    /// </summary>
    public bool autoResize;

    /// <summary>
    /// True to show the horizontal scrollbar even when the content fits.
    /// </summary>
    public bool alwaysShowHorizontal;

    /// <summary>
    /// True to show the vertical scrollbar even when the content fits.
    /// </summary>
    public bool alwaysShowVertical;

    /// <summary>
    /// The style of the horizontal scrollbar.
    /// </summary>
    public GUIStyle horizontalScrollbar;

    /// <summary>
    /// The style of the vertical scrollbar.
    /// </summary>
    public GUIStyle verticalScrollbar;

    /// <summary>
    /// The skin active while the scroll view is drawn, which holds the parts of the scrollbar styles
    /// (thumbs and buttons). If this is null, the current skin is kept.
    /// </summary>
    public GUISkin activeSkin;

    /// <summary>
    /// List of widgets in this scroll view.
    /// </summary>
    private List<IEvtWidget> widgets = new List<IEvtWidget>();

    /// <summary>
    /// Adds a widget
    /// </summary>
    public void AddWidget(IEvtWidget widget)
    {
        // Duplicates are not checked, so a widget added twice is updated and drawn twice.
        widgets.Add(widget);
    }

    /// <summary>
    /// Removes a widget
    /// </summary>
    public void RemoveWidget(IEvtWidget widget)
    {
        // Removes only the first occurrence. A widget not in the list is ignored.
        widgets.Remove(widget);
    }

    /// <summary>
    /// Update the widgets.
    /// </summary>
    public override void Update()
    {
        // Iterates over a copy so a widget's Update may add or remove widgets without breaking the
        // enumeration.
        foreach (IEvtWidget widget in new List<IEvtWidget>(widgets))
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
        // Width and height grow to the largest right and bottom edge of all widgets. For example,
        // widgets ending at x 300 and at y 120 give a 300 by 120 content rect. An empty list gives
        // zero size. The content rect's x and y are left unchanged.
        if (autoResize)
        {
            contentRect.width = 0;
            contentRect.height = 0;
            foreach (IEvtWidget widget in widgets)
            {
                contentRect.width = Mathf.Max(contentRect.width, widget.position.xMax);
                contentRect.height = Mathf.Max(contentRect.height, widget.position.yMax);
            }
        }

        // The current skin is saved before activeSkin is applied and restored after EndScrollView,
        // so activeSkin only affects this view and its widgets.
        GUISkin oldSkin = GUI.skin;
        if (activeSkin != null)
        {
            GUI.skin = activeSkin;
        }

        // Null scrollbar styles fall back to the skin now active, which is activeSkin when that is
        // set.
        scrollPosition = GUI.BeginScrollView(position, scrollPosition, contentRect,
            alwaysShowHorizontal, alwaysShowVertical,
            horizontalScrollbar ?? GUI.skin.horizontalScrollbar, verticalScrollbar ?? GUI.skin.verticalScrollbar);

        //copy the list of widgets incase some where added or removed while processing the code
        foreach (IEvtWidget widget in new List<IEvtWidget>(widgets))
        {
            if (widget.enabled)
            {
                widget.UpdateGUI();
            }
        }

        // EndScrollView pairs with BeginScrollView above and runs before the skin is restored.
        GUI.EndScrollView();
        GUI.skin = oldSkin;
    }
}

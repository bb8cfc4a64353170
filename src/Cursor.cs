using System;
using UnityEngine;

/// <summary>
/// Texture-based cursor
/// </summary>
public class Cursor : MonoBehaviour
{
    public enum Type
    {
        Normal,
        Clone,
        Group,
        GroupClone
    }
    public GUIStyle CursorStyle;
    public Texture2D NormalCursor;
    public Texture2D CloneCursor;
	public Texture2D GroupCursor;
	public Texture2D GroupCloneCursor;
    /// <summary>
    /// This static state is shared. DrawCursor reads textures from activeInstance, so it needs an
    /// Awake to have run first.
    /// </summary>
    public static Type CursorType;
    public static bool Visible;

    /// <summary>
    /// Set in Awake. A second Awake while it is set throws.
    /// </summary>
    private static Cursor activeInstance;
    private static Vector2 realPosition;

    /// <summary>
    /// Gets and sets the cursor position (corresponds to the actual on-screen position on a PC)
    /// </summary>
    public static Point Position
    {
        get
        {
            Point point = new Point(realPosition);
            return point;
        }
        set
        {
            // This setter clamps to 0..Screen.width-1 and 0..Screen.height-1. The GUIPosition
            // setter does not clamp.
            realPosition.x = value.x;
            realPosition.y = value.y;
            ClampPosition();
        }
    }

    /// <summary>
    /// Gets and sets the cursor position (in a GUI coordinate system)
    /// </summary>
    public static Point GUIPosition
    {
        get
        {
            // because GUI axis is hehaviour is flipped on Y, invert it again
            Point point = new Point((int)realPosition.x, Screen.height - (int)realPosition.y);
            return point;
        }
        set
        {
            // because GUI axis is hehaviour is flipped on Y, invert it
            realPosition.x = value.x;
            // This equals Screen.height - y. Example: GUI y 500 with height 600 gives screen y
            // 100.
            realPosition.y = -(value.y - Screen.height);
        }
    }

    public static void DrawCursor()
    {
        if (!Visible)
        {
            return;
        }

        Texture2D cursorToDraw;

        if (CursorType == Type.Clone)
        {
            cursorToDraw = activeInstance.CloneCursor;
        }
		else if (CursorType == Type.Group)
		{
			cursorToDraw = activeInstance.GroupCursor;
		}
		else if (CursorType == Type.GroupClone)
		{
			cursorToDraw = activeInstance.GroupCloneCursor;
		}
        else
        {
            // Any other type, Normal included, falls back to the normal texture.
            cursorToDraw = activeInstance.NormalCursor;
        }
        // The texture's top-left corner is drawn at the pointer, so that corner acts as the
        // hotspot.
        Rect rect = new Rect(GUIPosition.x, GUIPosition.y, cursorToDraw.width, cursorToDraw.height);
        GUI.Label(rect, cursorToDraw, activeInstance.CursorStyle);
    }

    private void Awake()
    {
        if (activeInstance != null)
        {
            throw new Exception("Can only have one instance of the Cursor class in each scene");
        }
        activeInstance = this;
        // Hides the system pointer so only the drawn texture shows.
        Screen.showCursor = false;
    }

    private static void ClampPosition()
    {
        if (realPosition.x < 0)
        {
            realPosition.x = 0;
        }
        else if (realPosition.x >= Screen.width)
        {
            realPosition.x = Screen.width - 1;
        }

        if (realPosition.y < 0)
        {
            realPosition.y = 0;
        }
        else if (realPosition.y >= Screen.height)
        {
            realPosition.y = Screen.height - 1;
        }
    }

    private void OnGUI()
    {
        GUI.depth = (int)GUIUpdateOrder.Cursor;
        // Re-read from the mouse on every OnGUI call, which overrides anything set through the
        // setters in between.
        Position = new Point(Input.mousePosition);
        DrawCursor();
    }
}

using System;

using UnityEngine;

/// <summary>
/// Displays a grid in the background for the editor in 3D space.
/// </summary>
public class GridViewEd : MonoBehaviour
{
    /// <summary>
    /// The line drawers that draws the grid.
    /// </summary>
    public LineDrawer[] lineDrawers;

    /// <summary>
    /// The world that the editor displays.
    /// </summary>
    public WorldEd world;

    /// <summary>
    /// The camera that has the orthographic projection of the grid. World space scale should be set to 1 pixel per unit
    /// if you want the units to line up with the grid.
    /// </summary>
    public Camera gridCamera;

    /// <summary>
    /// The settings (snap distance and prefab map)
    /// </summary>
    public EditorSettingsEd editorSettings;

    /// <summary>
    /// The rotation of the grid in degrees.
    /// </summary>
    public float rotation;

    /// <summary>
    /// The transform to rotate the game object around.
    /// </summary>
    public Transform rotationBase;

    /// <summary>
    /// The amount of horizontal offset for the whole grid when rotating.
    /// </summary>
    public float rotationOffsetX;

    /// <summary>
    /// The amount of vertical offset for the whole grid when rotating.
    /// </summary>
    public float rotationOffsetY;

    /// <summary>
    /// Enable this to show the debug lines showing the area the world would render if it hit all the borders
    /// of the world.
    /// </summary>
    public bool showDebugLines;

    // Matrix holding the data for the rotation.
    private RotationMatrix rotationMatrix;

    // The corners of the camera plane furthest away form the camera.
    private Vector3 maxWorldPosition;
    /// <summary>
    /// Together with maxWorldPosition, this spans the area used by unitsVisibleWidth and
    /// unitsVisibleHeight.
    /// </summary>
    private Vector3 minWorldPosition;

    // Keep track of the last recalculation so we can see if we need to rebuild the lines.
    private int snapCountWidthLastFrame;
    /// <summary>
    /// These are compared with the current counts to decide when the vertex arrays must be rebuilt.
    /// </summary>
    private int snapCountHeightLastFrame;
    private bool showedDebugLinesLastFrame;

    // The different lines that make up the grid.
    private Line horizontalLines;
    /// <summary>
    /// Black lines follow the world axes. Grey rotated lines are placed through rotationMatrix
    /// around rotationBase.
    /// </summary>
    private Line verticalLines;
    private Line rotatedHorizontalLines;
    private Line rotatedVerticalLines;
    private Line areaDebugLines;

    // The amount of units that the camera shows on the width axis.
    private int unitsVisibleWidth
    {
        get
        {
            // Rounds the span to the nearest whole unit. A span of 12.4 gives 12, and 12.5 gives
            // 13.
            return Mathf.FloorToInt(maxWorldPosition.x - minWorldPosition.x + 0.5f);
        }
    }

    // The amount of units that the camera shows on the height axis.
    private int unitsVisibleHeight
    {
        get
        {
            return Mathf.FloorToInt(maxWorldPosition.y - minWorldPosition.y + 0.5f);
        }
    }

    /// <summary>
    /// Every reference is checked before SetupGridLines, which creates the Line objects that the
    /// rebuild and update methods write into.
    /// </summary>
    void Awake()
    {
        // Check so the line drawers are set.
        if (lineDrawers == null) {
            throw new ArgumentNullException("lineDrawers", "lineDrawers is null.");
        }

        // Check so the world is set.
        if (world == null) {
            throw new ArgumentNullException("world", "world is null.");
        }

        // Check so the grid camera is set.
        if (gridCamera == null) {
            throw new ArgumentNullException("gridCamera", "gridCamera is null.");
        }

        // Check so the editor settings are set.
        if (editorSettings == null) {
            throw new ArgumentNullException("editorSettings", "editorSettings is null.");
        }

        // Make sure we recalculate lines on the start of the grid.
        showedDebugLinesLastFrame = !showDebugLines;
        // Offset by one from the current counts so they never match on the first comparison.
        snapCountWidthLastFrame = unitsVisibleWidth - 1;
        snapCountHeightLastFrame = unitsVisibleHeight - 1;

        // Set up the data for use.
        SetupGridLines();
    }

    /// <summary>
    /// Makes sure all lines that should be visible are.
    /// </summary>
    private void ChangeVisibleLines()
    {
        Line[] lines;

        // The debug area lines are included only when showDebugLines is set. Every drawer receives
        // the same array instance.
        if (showDebugLines) {
            lines = new Line[5];
            lines[0] = horizontalLines;
            lines[1] = verticalLines;
            lines[2] = rotatedHorizontalLines;
            lines[3] = rotatedVerticalLines;
            lines[4] = areaDebugLines;
        } else {
            lines = new Line[4];
            lines[0] = horizontalLines;
            lines[1] = verticalLines;
            lines[2] = rotatedHorizontalLines;
            lines[3] = rotatedVerticalLines;
        }

        // Show the lines with the line drawers.
        foreach (LineDrawer lineDrawer in lineDrawers) {
            lineDrawer.Lines = lines;
        }
    }

    /// <summary>
    /// Creates all the base vertices of the lines.
    /// </summary>
    private void SetupGridLines()
    {
        // Instantiate the line objects.
        horizontalLines = new Line();
        verticalLines = new Line();
        rotatedHorizontalLines = new Line();
        rotatedVerticalLines = new Line();
        areaDebugLines = new Line();

        // Set the colors of the lines.
        horizontalLines.Color = Color.black;
        verticalLines.Color = Color.black;
        rotatedHorizontalLines.Color = Color.gray;
        rotatedVerticalLines.Color = Color.gray;
        areaDebugLines.Color = Color.white;

        // Set up the base vertices for the debug lines.
        areaDebugLines.Vertices = new Vector3[8];
    }

    /// <summary>
    /// Two vertices per line. Example: 60 visible units with snap 6 give ceil(10 + 2) = 12 lines,
    /// or 24 vertices. The rotated set gets ceil(10 + 1) = 11 lines, or 22 vertices. Both lengths
    /// are always even.
    /// </summary>
    private void RebuildVerticalLines()
    {
        // Set up vertices.
        verticalLines.Vertices = new Vector3[(Mathf.CeilToInt((unitsVisibleWidth / editorSettings.snapDistance) + 2)
                * 2)];
        rotatedVerticalLines.Vertices = new Vector3[Mathf.CeilToInt((unitsVisibleWidth / editorSettings.snapDistance) + 1)
                * 2];
    }

    /// <summary>
    /// Same sizing as RebuildVerticalLines, using the visible height instead of the width.
    /// </summary>
    private void RebuildHorizontalLines()
    {
        // Set up vertices.
        horizontalLines.Vertices = new Vector3[(Mathf.CeilToInt((unitsVisibleHeight / editorSettings.snapDistance) + 2)
                * 2)];
        rotatedHorizontalLines.Vertices = new Vector3[Mathf.CeilToInt(
                (unitsVisibleHeight / editorSettings.snapDistance) + 1) * 2];
    }

    /// <summary>
    /// Recalculates all the rotated lines according to the current rotation.
    /// </summary>
    private void UpdateRotatedLines()
    {
        // The used rotation center.
        Vector3 rotationCenter = rotationBase.position;

        // The width and height that should be covered by the rotated lines to cover all the areas the camera can see
        // when it rotates. The + 1 baked in, since we add that afterwards to the start coordinates to make it
        // show one more line and the one far outside the bounds.
        float width = (Mathf.Ceil((unitsVisibleWidth / 2) / editorSettings.snapDistance)) + 1;
        // The halved unit count is integer division before the float divide by the snap distance.
        // For example, 61 units with snap 6 give ceil(30 / 6) + 1 = 6, so lines run from -36 to
        // 36.
        float height = (Mathf.Ceil((unitsVisibleHeight / 2) / editorSettings.snapDistance) + 1);

        // Start and end created from the width and height that works for horizontal and vertical lines.
        float start = -width * editorSettings.snapDistance;
        // Start and end are symmetric about zero in rotated coordinates, so every rotated line is
        // centred on rotationBase.
        float end = width * editorSettings.snapDistance;
        float top = height * editorSettings.snapDistance;
        // Lines are placed one snap distance apart from bottom or start. The array length set by
        // the rebuild methods decides how many are placed, and being even guarantees index i + 1
        // exists.
        float bottom = -height * editorSettings.snapDistance;

        // Set up the horizontal lines.
        for (int i = 0; i < rotatedHorizontalLines.Vertices.Length; i += 2) {
            // Calculate the y.
            float y = bottom + (i / 2) * editorSettings.snapDistance;

            // Start vertex.
            rotatedHorizontalLines.Vertices[i] = rotationCenter + rotationMatrix.FromRotatedCoordinates(
                    new Vector3(start, y));

            // End vertex.
            rotatedHorizontalLines.Vertices[i + 1] = rotationCenter + rotationMatrix.FromRotatedCoordinates(
                    new Vector3(end, y));
        }

        // Set up the vertical lines.
        for (int i = 0; i < rotatedVerticalLines.Vertices.Length; i += 2) {
            // Calculate the x.
            float x = start + (i / 2) * editorSettings.snapDistance;

            // Start vertex.
            rotatedVerticalLines.Vertices[i] = rotationCenter + rotationMatrix.FromRotatedCoordinates(
                    new Vector3(x, top));

            // End vertex.
            rotatedVerticalLines.Vertices[i + 1] = rotationCenter + rotationMatrix.FromRotatedCoordinates(
                    new Vector3(x, bottom));
        }
    }
}

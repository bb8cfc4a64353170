using UnityEngine;

public partial class ShowVersion
{
    /// <summary>
    /// Places the version label in the bottom right corner of the screen, Margin pixels from the edges.
    /// </summary>
    private void CalcPos()
    {
        Vector2 size = Style.CalcSize(new GUIContent(Version));
        // For example, an 800x600 screen, a 100x20 label and Margin 10 put the label at (690,
        // 570).
        Position = new Rect(Screen.width - size.x - Margin, Screen.height - size.y - Margin, size.x, size.y);
    }
}

/*
 * Each GUI pass recomputes Position, then draws the Version string there with Style.
 */
using UnityEngine;

public partial class ShowVersion : MonoBehaviour
{
    public string Version;
    public GUIStyle Style;

    Rect Position;
    int Margin = 3;

    void Start()
    {
        CalcPos();
    }

    void OnGUI()
    {
        CalcPos();
        GUI.Label(Position, Version, Style);
    }
}

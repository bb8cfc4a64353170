/*
 * Holds the inspector-edited layout, images, skin and animation for the loading bar.
 */
using UnityEngine;

public class LoadingBarData : ScriptableObject
{
    public UnitySize WindowSize;
    public float TextPositionY;
    public float BarPositionY;
    public Texture2D BarImage;
    public Texture BarBackgroundImage;
    public GUISkin Skin;
    public float TESTProgressSpeed;
    public GUIAnimation Animation;
}

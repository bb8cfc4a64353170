/*
 * Asset holding everything HelpScreen draws: the window size, the rectangles of the image and
 * buttons, the title and tooltip strings, the pages in display order, and the skin.
 */
using UnityEngine;

public class HelpScreenSettings : ScriptableObject {
    public UnitySize WindowSize;
    
    public Rect Image;
    
    public Rect NextButton;
    
    public Rect PreviousButton;
    
    public Rect CloseButton;
    
    public string TitleString;
    
    public string NextString;
    
    public string PrevString;
    
    public string CloseString;
    
    public Texture[] Images;
    
    public GUISkin Skin;
}

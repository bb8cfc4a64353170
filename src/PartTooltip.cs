/*
 * Asset holding a module's tooltip text and its size, 300 by 220 unless set.
 */
using UnityEngine;

public class PartTooltip : ScriptableObject {
    public string Tooltip;
    
    public int Width = 300;
    
    public int Height = 220;
}

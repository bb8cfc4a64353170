/*
 * Eight slot positions, each named by a side first and then the end of that side.
 */
using UnityEngine;

public enum SlotPosition
{
    RightTop, TopRight, TopLeft,
    LeftTop, LeftBottom, BottomLeft,
    BottomRight, RightBottom, 
};

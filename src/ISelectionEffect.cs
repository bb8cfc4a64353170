/*
 * A selection highlight that can be shown or hidden and placed at a rectangle.
 */
using UnityEngine;

public interface ISelectionEffect
{
    bool Visible { get; set; }
    void SetPosition(Rect position);
}

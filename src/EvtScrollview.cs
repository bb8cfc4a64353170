using UnityEngine;

/// <summary>
/// Scrollview event
/// </summary>
public delegate void ScrollviewEvent(EvtScrollview sender, Vector2 scrollPosition);

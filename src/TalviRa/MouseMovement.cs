using UnityEngine;

namespace TalviRa
{
    /// <summary>
    /// Mouse movement handler
    /// </summary>
    /// <param name="currentPosition">Current mouse position</param>
    /// <param name="delta">Mouse delta</param>
    public delegate void MouseMovement(Vector3 currentPosition, Vector3 delta);
}

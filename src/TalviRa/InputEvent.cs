namespace TalviRa
{
    using UnityEngine;

    /// <summary>
    /// Input Event handler
    /// </summary>
    /// <param name="key">Key code</param>
    /// <param name="action">Action</param>
    public delegate void InputEvent(KeyCode key, TalviRa.KeyAction action);
}

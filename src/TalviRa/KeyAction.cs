namespace TalviRa
{
    /// <summary>
    /// Key action
    /// </summary>
    public enum KeyAction
    {
        /// <summary>
        /// None is zero, the default for an action that is not set.
        /// </summary>
        None,
        Pressed,
        Released,
    }
}

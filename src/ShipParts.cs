/// <summary>
/// Define what parts are available to use
/// </summary>
public enum ShipParts
{
    /// <summary>
    /// All parts available
    /// </summary>
    Unlimited,

    /// <summary>
    /// Only already unlocked parts
    /// </summary>
    Unlocked,

    /// <summary>
    /// Only from a custom set of parts
    /// </summary>
    Custom,
}

/// <summary>
/// The kind of a ship part
/// </summary>
public enum ShipPart
{
	/// <summary>
	/// Values run 0 to 2 in declaration order.
	/// </summary>
	Cabin,
	Module,
	Tool,
}

/// <summary>
/// The type of a ship module
/// </summary>
public enum ModuleType
{
	/// <summary>
	/// Values follow declaration order, so inserting a member shifts all later values.
	/// </summary>
	ModuleI,
	ModuleJ,
	ModuleL,
	ModuleT,
	ModuleV,
	ModuleX,
	ModuleY,
	RocketLarge,
	RocketMedium,
	RocketSmall,
	ToolTractorBeamPull,
	ToolTractorBeamPush,
}

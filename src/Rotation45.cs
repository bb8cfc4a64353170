/// <summary>
/// Rotation in steps of 45 degrees
/// </summary>
public enum Rotation45
{
	/// <summary>
	/// Each value times 45 gives degrees. For example, _90 is 2, and 2 × 45 = 90.
	/// </summary>
	_0,
	_45,
	_90,
	_135,
	_180,
	_225,
	_270,
	_315,
}

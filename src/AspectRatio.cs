/// <summary>
/// Relative screenratio
/// </summary>
public enum AspectRatio 
{
	A4_3,
	A16_10,
	A16_9,
	/// <summary>
	/// AspectRatioCount is not a ratio; its value equals the number of ratios above it.
	/// </summary>
	AspectRatioCount,
};

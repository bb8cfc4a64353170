/// <summary>
/// Indicates whether a value can be updated remotely (and using it, for example a local value 
/// in memory can be kept up-to-date).
/// </summary>
public interface IRemoteValue<T>
{
	/// <summary>
	/// Gets or sets the value.
	/// </summary>
	/// <value>
	/// The value.
	/// </value>
	T Value { get; set; }
}

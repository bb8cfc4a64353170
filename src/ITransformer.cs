using UnityEngine;

/// <summary>
/// A value transformer
/// </summary>
public interface ITransformer
{
	/// <summary>
	/// Gets the size.
	/// </summary>
	/// <value>
	/// The size.
	/// </value>
	[TransformerField]
	uint Size { get; }

	/// <summary>
	/// Gets or sets the start value.
	/// </summary>
	/// <value>
	/// The start value.
	/// </value>
	float StartValue { get; set; }
	/// <summary>
	/// Gets the end value.
	/// </summary>
	/// <value>
	/// The end value.
	/// </value>
	float EndValue { get; }

	/// <summary>
	/// Occurs when [size changed].
	/// </summary>
	event ValueTransformer.TransformerCallback OnSizeChanged;

	/// <summary>
	/// Transforms a value
	/// </summary>
	/// <param name="t">The input value</param>
	/// <returns>Returns the transformed value</returns>
	float Transform(float t);
}

using UnityEngine;

/// <summary>
/// EvtScrollview calls Update and UpdateGUI only on widgets whose enabled is true.
/// </summary>
public interface IEvtWidget
{
	/// <summary>
	/// Occurs when [position changed].
	/// </summary>
	event PropertyChangeEvent<Rect> PositionChanged;
	/// <summary>
	/// Gets or sets the position.
	/// </summary>
	/// <value>
	/// The position.
	/// </value>
	Rect position { get; set; }
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="IEvtWidget"/> is enabled.
	/// </summary>
	/// <value>
	///   <c>true</c> if enabled; otherwise, <c>false</c>.
	/// </value>
	bool enabled { get; set; }

	/// <summary>
	/// Updates the GUI
	/// </summary>
	void UpdateGUI();
    void Update();
}

using System;

/// <summary>
/// A countdown kept with the object that owns it: reset is the time left, in seconds, until it runs out and its
/// owner goes back to its resting state (Burnable's fire goes out).
/// </summary>
[Serializable]
public class Timer
{
	public float reset;
}

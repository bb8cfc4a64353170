using System;

/// <summary>
/// A medal time as set in the inspector: minutes, seconds and hundredths of a second.
/// </summary>
[Serializable]
public class TimeEntry
{
    public int Minutes;
    public int Seconds;
    public int Hundredths;

    /// <summary>
    /// The time as a TimeSpan.
    /// </summary>
    public TimeSpan ToTimeSpan()
    {
        return new TimeSpan(0, 0, Minutes, Seconds, Hundredths * 10);
    }
}

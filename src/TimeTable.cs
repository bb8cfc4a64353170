using System;

/// <summary>
/// The gold and silver medal times of a set of levels, one entry per level.
/// </summary>
[Serializable]
public class TimeTable
{
    public TimeEntry[] Gold;
    public TimeEntry[] Silver;
}

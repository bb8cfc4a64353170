using UnityEngine;

/// <summary>
/// The demo (trial) edition. The demo ships the first levels of the campaign under the same level IDs
/// (scene indices 2 to 4) and ends after level 4; the later levels are not in it.
/// </summary>
public static class Demo
{
    /// <summary>
    /// The ID of the last level the demo has.
    /// </summary>
    private const int LastLevelID = 4;

    /// <summary>
    /// True in the demo. It comes from the GlobalValues asset the build ships; without that asset
    /// the game counts as the demo.
    /// </summary>
    public static bool IsDemo
    {
        get
        {
            IGlobalValues values = Resources.Load("GlobalValues") as IGlobalValues;
            return values == null || values.IsDemo;
        }
    }

    /// <summary>
    /// Converts the ID of a campaign level (its scene index in the full game) to the level's index in the demo,
    /// or -1 when the demo does not have the level.
    /// </summary>
    public static int ConvertFromLevelID(int levelID)
    {
        return levelID <= LastLevelID ? levelID : -1;
    }

    /// <summary>
    /// Converts a level index of the demo to the ID of the campaign level, which names its chapter and medal times.
    /// </summary>
    public static int ConvertToLevelID(int levelIndex)
    {
        return levelIndex;
    }
}

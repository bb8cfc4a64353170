/*
 * Holds per-mission settings for VR levels and exposes them through the LevelMetaData overrides,
 * taking English or German text from the active language. LoadVRLevels reads every VRMetaData
 * asset under the Resources folder "VR" into a static list, once. Enumerate loads that list on
 * first use and then yields the cached missions. HitWall is per-instance state that
 * ResetAchievementValues clears.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data needed by VR missions
/// </summary>
public class VRMetaData : LevelMetaData
{
    public VRLevelNameDescription english;
    public VRLevelNameDescription german;
    public string sceneName;

    public ShipParts availableParts;
    public int missionID;
    public ShipAsset defaultShip;
    public CustomModule[] customModules;

    public TimeEntry silverTime;
    public TimeEntry goldTime;

    public int sortID = 0;

    private bool hitWall = false;

    private static List<VRMetaData> missions;

    public override string DisplayName
    {
        // Any language other than English falls back to the german entry.
        get { return ((CurrentLanguage.ActiveLanguage == Language.English) ? (string)english.DisplayName : (string)german.DisplayName); }
    }

    public override string SceneName
    {
        get { return sceneName; }
    }

    public override string Description
    {
        get { return (CurrentLanguage.ActiveLanguage == Language.English) ? (string)english.Description : (string)german.Description; }
    }

    /// <summary>
    /// Defines what parts are available for the mission
    /// </summary>
    /// <remarks>
    /// Is used to decide what the pickup menu and other game logic should do.
    /// </remarks>
    public override ShipParts AvailableParts
    {
        get { return availableParts; }
    }

    /// <summary>
    /// Returns the ID of the current mission
    /// </summary>
    public override int MissionID
    {
        get { return missionID; }
    }

    public override ShipAsset DefaultShip
    {
        get { return defaultShip; }
    }

    public override CustomModule[] CustomModules
    {
        get { return customModules; }
    }

    public override System.TimeSpan GoldTime
    {
        get { return goldTime.ToTimeSpan(); }
    }

    public override System.TimeSpan SilverTime
    {
        get { return silverTime.ToTimeSpan(); }
    }

    public bool HitWall
    {
        get { return hitWall; }
        set { hitWall = value; }
    }


    /// <summary>
    /// Load VR missoins from Resources
    /// </summary>
    public static void LoadVRLevels()
    {
        // Later calls return at once and keep the list already built.
        if (missions != null)
            return;

        Object[] objs = Resources.LoadAll("VR", typeof(VRMetaData));

        // Serves as a set of the IDs seen so far; the stored 0 values are never read.
        Dictionary<int, int> missionCheck = new Dictionary<int, int>();

        missions = new List<VRMetaData>(objs.Length);

        foreach (VRMetaData obj in objs)
        {
            // A repeated ID is only logged; the mission is still added below, so two missions with
            // the same ID can both be enumerated.
            if (missionCheck.ContainsKey(obj.MissionID))
            {
                Debug.LogError("Mission ID conflict. Each mission must have a unique ID. Mission '" + obj.DisplayName + "'.");
            }
            else
            {
                missionCheck.Add(obj.MissionID, 0);
            }
            missions.Add(obj);
        }
    }
    
    /// <summary>
    /// Enumerates available missions.
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<VRMetaData> Enumerate()
    {
        // Iterator bodies run lazily, so this load happens when iteration first starts, not when
        // Enumerate is called.
        if (missions == null)
            LoadVRLevels();

        foreach (VRMetaData mission in missions)
        {
            yield return mission;
        }
    }

    public bool HaveLeaderboard()
    {
        // A negative ID such as -1 gives false; an ID of 0 or above gives true.
        return (MissionID >= 0);
    }

    public void ResetAchievementValues()
    {
        hitWall = false;
    }
}

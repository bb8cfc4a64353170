using System;
using UnityEngine;

/// <summary>
/// Data of a mission: its names, scene, parts and medal times. The mission being played is kept in CurrentMissionData.
/// </summary>
public abstract class LevelMetaData : ScriptableObject
{
    /// <summary>
    /// The mission being played, or null in the campaign.
    /// </summary>
    public static LevelMetaData CurrentMissionData;

    /// <summary>
    /// The mission being played when it is a VR mission, else null.
    /// </summary>
    public static VRMetaData CurrentVRData
    {
        get { return CurrentMissionData as VRMetaData; }
    }

    public abstract string DisplayName { get; }

    public abstract string Description { get; }

    /// <summary>
    /// The scene of the mission (for a custom level, its file in the levels folder).
    /// </summary>
    public abstract string SceneName { get; }

    public abstract ShipParts AvailableParts { get; }

    public abstract int MissionID { get; }

    public abstract ShipAsset DefaultShip { get; }

    public abstract CustomModule[] CustomModules { get; }

    public abstract TimeSpan GoldTime { get; }

    public abstract TimeSpan SilverTime { get; }

    /// <summary>
    /// True for a level made in the level editor.
    /// </summary>
    public bool IsCustomLevel
    {
        get { return this is CustomLevelMetaData; }
    }

    /// <summary>
    /// The name of the parts the mission allows, in the current language.
    /// </summary>
    public string GetAvailablePartsName()
    {
        switch (AvailableParts)
        {
            case ShipParts.Unlimited:
                return VRMissions.MissionsText.AvailablePartsUnlimited;
            case ShipParts.Unlocked:
                return VRMissions.MissionsText.AvailablePartsCollected;
            default:
                return VRMissions.MissionsText.AvailablePartsCustom;
        }
    }

    /// <summary>
    /// Keeps this data alive when the next level is loaded.
    /// </summary>
    public void Keep()
    {
        hideFlags |= HideFlags.DontSave;
    }
}

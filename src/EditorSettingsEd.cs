using System;

using UnityEngine;

/// <summary>
/// Container for the different settings active in the editor.
/// </summary>
public class EditorSettingsEd : ScriptableObject
{
    /// <summary>
    /// Serialized default of 6 units between grid points. Read through SnapDistance.
    /// </summary>
    public float snapDistance = 6.0f;

    /// <summary>
    /// The prefab map that contains prefabs for both editor and game mode.
    /// </summary>
    public PrefabMapEd currentPrefabMap;

    /// <summary>
    /// This returns early outside play mode, so the asset can be edited without a prefab map. In
    /// play mode a missing map fails here, before FileVersion or PrefabMap is first used.
    /// </summary>
    void OnEnable()
    {
        if (!Application.isPlaying) {
            return;
        }

        if (currentPrefabMap == null) {
            throw new ArgumentNullException("currentPrefabMap", "currentPrefabMap is null.");
        }
    }

    /// <summary>
    /// Gets the file version of the current level. The get returns the prefab map's (that has the same
    /// file version as the level) file version.
    /// </summary>
    public string FileVersion
    {
        // The save version follows the prefab map. Swapping the map changes which save method
        // WorldSerializerEd picks.
        get
        {
            return currentPrefabMap.version;
        }
    }

    /// <summary>
    /// Gets the prefab map connected to the current settings.
    /// </summary>
    public PrefabMapEd PrefabMap
    {
        get
        {
            return currentPrefabMap;
        }
    }

    /// <summary>
    /// Gets the distance between grid points when snapping. Also the distance between the lines making op the grid.
    /// </summary>
    public float SnapDistance
    {
        get
        {
            return snapDistance;
        }
    }
}

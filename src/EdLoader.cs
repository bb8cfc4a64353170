using System;
using System.IO;

using UnityEngine;

public class EdLoader : MonoBehaviour
{
    public WorldSerializerEd serializer;

    /// <summary>
    /// Loads the scene by the name "EdLoader", so a scene with that name must be in the build.
    /// </summary>
    public static void LoadLevel()
    {
        Application.LoadLevel("EdLoader");
    }

    /// <summary>
    /// Loads and parses the level from course file and sets up the environment for the level specified in
    /// LevelMetaData.CurrentMissionData.
    /// </summary>
    void Awake()
    {
        // Both checks run before any file access. A missing or non-custom mission then fails with
        // a clear exception instead of a file error.
        if (LevelMetaData.CurrentMissionData == null) {
            throw new ArgumentNullException("LevelMetaData.CurrentMissionData", "LevelMetaData.CurrentMissionData is null.");
        }

        // The path is the folder string joined directly to SceneName, so LevelsFolder must end
        // with a path separator.
        if (!LevelMetaData.CurrentMissionData.IsCustomLevel) {
            throw new ArgumentException("LevelMetaData.CurrentMissionData is not data for a custom level.",
                    "LevelMetaData.CurrentMissionData");
        }

        // Open created world.
        using (FileStream file = File.OpenRead(CustomLevelMetaData.LevelsFolder + LevelMetaData.CurrentMissionData.SceneName)) {
            // Load world.
            serializer.LoadWorldGame(file);

            // Close file.
            file.Close();
        }
    }
}

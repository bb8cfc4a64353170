using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Data of a level made in the level editor. The level is a file in the levels folder; its data is the
/// meta data block of that file.
/// </summary>
public class CustomLevelMetaData : LevelMetaData
{
    private string displayName;
    private string description;
    private string sceneName;
    private ShipParts availableParts;
    private ShipAsset defaultShip;
    private CustomModule[] customModules;
    private TimeSpan silverTime;
    private TimeSpan goldTime;

    /// <summary>
    /// The folder of the custom levels ("Levels" in the persistent data path), created when missing.
    /// Ends in a directory separator, so a file name can be appended to it.
    /// </summary>
    public static string LevelsFolder
    {
        get
        {
            string path = Path.Combine(Application.persistentDataPath, "Levels");
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }
    }

    public CustomLevelMetaData(string displayName, string description, ShipParts availableParts, ShipAsset defaultShip,
                               CustomModule[] customModules, TimeSpan silverTime, TimeSpan goldTime)
    {
        this.displayName = displayName;
        this.description = description;
        this.availableParts = availableParts;
        this.defaultShip = defaultShip;
        this.customModules = customModules;
        this.silverTime = silverTime;
        this.goldTime = goldTime;
    }

    /// <summary>
    /// Reads the meta data block of a level file. The scene name of the level is the file's name.
    /// </summary>
    public static CustomLevelMetaData LoadFromFile(string file)
    {
        using (FileStream stream = File.OpenRead(file))
        {
            SerializedWorldEd serializedWorld = SerializedWorldEd.Load(stream, new List<string> { IMetaDataBlockSerializerEd.BlockType });
            CustomLevelMetaData data = new MetaDataBlockSerializer_0_1().Load(serializedWorld);
            data.sceneName = Path.GetFileName(file);
            return data;
        }
    }

    public override string DisplayName
    {
        get { return displayName; }
    }

    public override string Description
    {
        get { return description; }
    }

    public override string SceneName
    {
        get { return sceneName; }
    }

    public override ShipParts AvailableParts
    {
        get { return availableParts; }
    }

    /// <summary>
    /// Custom levels have no mission ID.
    /// </summary>
    public override int MissionID
    {
        get { return -1; }
    }

    public override ShipAsset DefaultShip
    {
        get { return defaultShip; }
    }

    public override CustomModule[] CustomModules
    {
        get { return customModules; }
    }

    public override TimeSpan SilverTime
    {
        get { return silverTime; }
    }

    public override TimeSpan GoldTime
    {
        get { return goldTime; }
    }
}

using System;

using UnityEngine;

/// <summary>
/// Abstract class for serializing and deserializing blocks with settings data.
/// </summary>
public abstract class IWorldSettingsBlockSerializerEd
{
    /// <summary>
    /// Gets the block type this serializer serializes.
    /// </summary>
    public string BlockType
    {
        get
        {
            return "Entity";
        }
    }

    /// <summary>
    /// Gets the version of the serialized data this serializer serializes into.
    /// </summary>
    public abstract string Version
    {
        get;
    }

    /// <summary>
    /// Serializes the settings of the world.
    /// </summary>
    public abstract void Save(WorldEd world);

    /// <summary>
    /// Deserializes a block of world settings and applies thees settings to the target world.
    /// </summary>
    public abstract void LoadEditor(WorldEd targetWorld);

    /// <summary>
    /// Deserializes a block of world settings and applies thees settings to the environment.
    /// </summary>
    public abstract void LoadGame();
}

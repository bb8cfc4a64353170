using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

/// <summary>
/// Abstract class for serializing and deserializing blocks with entity data.
/// </summary>
public abstract class IEntityBlockSerializerEd
{
    /// <summary>
    /// Gets the block type this serializer serializes.
    /// </summary>
    public string BlockType
    {
        // The same for every version. The block is found by this type, and its stored Version then
        // selects the layout.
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
    /// Serializes the entities of the world and adds them as a block into the serialized world.
    /// </summary>
    public abstract void Save(SerializedWorldEd serializedWorld, WorldEd world);

    /// <summary>
    /// Deserializes entities and returns them in a list.
    /// </summary>
    public abstract List<EntityEd> LoadEditor(SerializedWorldEd serializedWorld, PrefabMapEd prefabMap);

    /// <summary>
    /// Deserializes entities and instantiates them.
    /// </summary>
    public abstract void LoadGame(SerializedWorldEd serializedWorld, PrefabMapEd prefabMap);

    /// <summary>
    /// Writes 12 bytes as x, y, z floats. LoadVector3 must read in the same order.
    /// </summary>
    protected static void SaveVector(BinaryWriter writer, Vector3 vector)
    {
        writer.Write(vector.x);
        writer.Write(vector.y);
        writer.Write(vector.z);
    }

    /// <summary>
    /// Writes 16 bytes in x, y, z, w order, which matches the Quaternion constructor used by
    /// LoadQuaternion.
    /// </summary>
    protected static void SaveQuaternion(BinaryWriter writer, Quaternion rotation)
    {
        writer.Write(rotation.x);
        writer.Write(rotation.y);
        writer.Write(rotation.z);
        writer.Write(rotation.w);
    }

    /// <summary>
    /// BinaryReader throws EndOfStreamException if fewer than 12 bytes remain.
    /// </summary>
    protected static Vector3 LoadVector3(BinaryReader reader)
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        float z = reader.ReadSingle();

        return new Vector3(x, y, z);
    }

    protected static Quaternion LoadQuaternion(BinaryReader reader)
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        float z = reader.ReadSingle();
        float w = reader.ReadSingle();

        return new Quaternion(x, y, z, w);
    }
}

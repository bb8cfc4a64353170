/*
 * Reads and writes the version 0.1 entity block of a serialized world. Save writes an entity
 * count, then for each entity its prefab name, its position as three floats and its rotation as
 * four floats. Load reads the same fields in the same order and creates each entity through the
 * prefab map: editor prefabs are collected into a list for LoadEditor, while game prefabs are
 * created and not kept. The block's stored version must equal "0.1" before any data is read.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class EntityBlockSerializer_0_1 : IEntityBlockSerializerEd
{
    public EntityBlockSerializer_0_1()
	{
	}

    public override string Version
    {
        get
        {
            return "0.1";
        }
    }

    public override void Save(SerializedWorldEd serializedWorld, WorldEd world)
    {
        if (serializedWorld == null) {
            throw new System.ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (world == null) {
            throw new System.ArgumentNullException("world", "world is null.");
        }

        DataBlockEd entityBlock = new DataBlockEd(BlockType, Version);
        BinaryWriter writer = entityBlock.Writer;

        // Entity data saving.
        writer.Write(world.EntityCount);
        // Load reads exactly as many records as the count written above, so this loop must write
        // one record for each entity counted.
        foreach (EntityEd entity in world) {
            // Prefab name.
            writer.Write(entity.PrefabName);

            // Position and rotation.
            SaveVector(writer, entity.transform.position);
            SaveQuaternion(writer, entity.transform.rotation);
        }

        // Add block to serialized world.
        serializedWorld.AddBlock(entityBlock);
    }

    public override List<EntityEd> LoadEditor(SerializedWorldEd serializedWorld, PrefabMapEd prefabMap)
    {
        return Load(serializedWorld, prefabMap, true);
    }

    public override void LoadGame(SerializedWorldEd serializedWorld, PrefabMapEd prefabMap)
    {
        Load(serializedWorld, prefabMap, false);
    }

    private List<EntityEd> Load(SerializedWorldEd serializedWorld, PrefabMapEd prefabMap, bool editorMode)
    {
        if (serializedWorld == null) {
            throw new System.ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (prefabMap == null) {
            throw new System.ArgumentNullException("prefabMap", "prefabMap is null.");
        }

        DataBlockEd entityBlock = serializedWorld.GetBlock(BlockType);

        // Make sure we have a version that we support.
        if (entityBlock.Version != Version) {
            // The field layout is tied to the block version, so a mismatch stops here, before any
            // bytes are read.
            throw new System.InvalidOperationException("Expected version " + Version + " of block type "
                    + BlockType + ", but found version " + entityBlock.Version + ".");
        }

        // The list to store the entities in (only applies to editor mode).
        List<EntityEd> worldEntities = null;
        // In game mode the list stays null, so Load returns null and LoadGame ignores it.
        if (editorMode) {
            worldEntities = new List<EntityEd>();
        }

        BinaryReader reader = entityBlock.Reader;

        // Get the amount of entities.
        int entityCount = reader.ReadInt32();

        // The count comes from the file, so a count of zero or less creates no entities.
        for (int i = 0; i < entityCount; i++) {
            // Read prefab name.
            String prefabName = reader.ReadString();

            // Read position and rotation.
            Vector3 position = LoadVector3(reader);
            // The read order of name, position and rotation must match the write order in Save.
            Quaternion rotation = LoadQuaternion(reader);

            Instantiate(prefabMap, editorMode, worldEntities, prefabName, ref position, ref rotation);
        }

        return worldEntities;
    }

    private static void Instantiate(PrefabMapEd prefabMap, bool editorMode, List<EntityEd> entities, string prefabName,
            ref Vector3 position, ref Quaternion rotation)
    {
        if (editorMode) {
            // Instantiate
            UnityEngine.Object prefab = prefabMap.GetEditorPrefab(prefabName);
            // The prefab name is not stored on the created object, so it is set here to let a
            // later Save write it back.
            EntityEd entity = UnityEngine.Object.Instantiate(prefab, position, rotation) as EntityEd;

            // Set prefab name.
            entity.PrefabName = prefabName;

            // Add to return list.
            entities.Add(entity);
        } else {
            // Instantiate
            UnityEngine.Object prefab = prefabMap.GetGamePrefab(prefabName);
            // Game objects are not returned or tracked; they only exist in the loaded scene.
            UnityEngine.Object.Instantiate(prefab, position, rotation);
        }
    }
}

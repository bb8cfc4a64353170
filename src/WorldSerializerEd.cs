using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

/// <summary>
/// Handles saving and loading of worlds.
/// </summary>
public class WorldSerializerEd : MonoBehaviour
{
    /// <summary>
    /// File version. It is matched against the serialized world's Version on load and the prefab
    /// map's version on save.
    /// </summary>
    private const string version_0_1 = "0.1";

    /// <summary>
    /// Block versions are separate from the file version. Each file version chooses which block
    /// version each part uses, so the two can change independently.
    /// </summary>
    private const string entityBlock_0_1 = "0.1";
    private const string metaDataBlock_0_1 = "0.1";

    /// <summary>
    /// These delegates are keyed by file version, and each entry handles one whole file layout.
    /// </summary>
    private delegate void SaveMethod(SerializedWorldEd serializedWorld, WorldEd world);
    private delegate void LoadEditorMethod(SerializedWorldEd serializedWorld, WorldEd targetWorld);
    private delegate void LoadGameMethod(SerializedWorldEd serializedWorld);

    public EditorSettingsEd editorSettings;

    private Dictionary<string, SaveMethod> saveMethods;
    private Dictionary<string, LoadEditorMethod> loadEditorMethods;
    private Dictionary<string, LoadGameMethod> loadGameMethods;
    private Dictionary<string, IEntityBlockSerializerEd> entitySerializers;
    private Dictionary<string, IMetaDataBlockSerializerEd> metaDataSerializers;

    /// <summary>
    /// Set by each load before dispatch and read by CheckLoadVersion. It keeps the last loaded
    /// file's version afterwards.
    /// </summary>
    private string currentLoadVersion;

    #region Save and load methods for the different file versions.
    /// <summary>
    /// A version 0.1 file holds an entity block and a metadata block, both at block version 0.1.
    /// </summary>
    private void Save_0_1(SerializedWorldEd serializedWorld, WorldEd world)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (world == null) {
            throw new ArgumentNullException("world", "world is null.");
        }

        // Check if the version we are trying to save is the same as the file version of the prefab map.
        CheckSaveVersion(version_0_1);

        // Save the world entities.
        SaveEntities(serializedWorld, world, entityBlock_0_1);

        // Save the level meta data.
        SaveMetaData(serializedWorld, world.MetaData, metaDataBlock_0_1);
    }

    /// <summary>
    /// Entities are added to targetWorld before the metadata is read. A bad metadata block
    /// therefore throws with the entities already in the world.
    /// </summary>
    private void Load_0_1(SerializedWorldEd serializedWorld, WorldEd targetWorld)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (targetWorld == null) {
            throw new ArgumentNullException("targetWorld", "targetWorld is null.");
        }

        // Check if the version we are trying to load is the same as the file version specified in the level.
        CheckLoadVersion(version_0_1);

        // Load entities.
        LoadEntitiesEditor(serializedWorld, targetWorld, entityBlock_0_1);

        // Load meta data.
        CustomLevelMetaData metaData = LoadMetaData(serializedWorld, metaDataBlock_0_1);
        // The target's metadata is replaced only after the block has been fully read.
        targetWorld.MetaData = metaData;
    }

    /// <summary>
    /// The game load reads only the entity block. The file's metadata is not used.
    /// </summary>
    private void Load_0_1(SerializedWorldEd serializedWorld)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        // Check if the version we are trying to load is the same as the file version specified in the level.
        CheckLoadVersion(version_0_1);

        // Load entities.
        LoadEntitiesGame(serializedWorld, entityBlock_0_1);
    }
    #endregion versions

    /// <summary>
    /// Gets the prefab map used for creating entities in the save and load methods.
    /// </summary>
    public PrefabMapEd PrefabMap
    {
        get
        {
            return editorSettings.currentPrefabMap;
        }
    }

    /// <summary>
    /// Gets the current file version the editor setting has set.
    /// </summary>
    private string currentSaveVersion
    {
        get
        {
            // Comes from the prefab map, not from any file, so every save uses the map's version.
            return editorSettings.FileVersion;
        }
    }

    /// <summary>
    /// The dictionaries are built here. Saving or loading before Awake throws
    /// NullReferenceException.
    /// </summary>
    void Awake()
    {
        // Check so that the editor settings are set.
        if (editorSettings == null) {
            throw new ArgumentNullException("editorSettings", "editorSettings is null.");
        }

        // Set up the serializers.
        SetupSerializers();

        // Set up the save methods.
        SetupSaveMethods();

        // Set up the load methods.
        SetupLoadMethods();
    }

    /// <summary>
    /// Gets the entity serializer for the specified version.
    /// </summary>
    public IEntityBlockSerializerEd GetEntitySerializer(string version)
    {
        // Find the serializer.
        IEntityBlockSerializerEd serializer;
        // An unknown version throws a plain Exception naming it. A null version makes TryGetValue
        // throw ArgumentNullException.
        if (entitySerializers.TryGetValue(version, out serializer)) {
            return serializer;
        } else {
            throw new Exception("Can't find an entity serializer for version '" + version + "'.");
        }
    }

    /// <summary>
    /// <para>Gets the right serializer by using a version number to find it.</para>
    /// </summary>
    /// <param name="blockVersion">The version number of the serializer.</param>
    /// <returns>The right serializer.</returns>
    /// <exception cref="System.Exception">If the version number can't be found.</exception>
    private IMetaDataBlockSerializerEd GetMetaDataSerializer(string blockVersion)
    {
        // Find the serializer.
        IMetaDataBlockSerializerEd serializer;
        if (metaDataSerializers.TryGetValue(blockVersion, out serializer)) {
            return serializer;
        } else {
            throw new Exception("Can't find an meta data serializer for version '" + blockVersion + "'.");
        }
    }

    /// <summary>
    /// Saves the world to the target stream.
    /// </summary>
    public void SaveWorld(WorldEd world, Stream targetStream)
    {
        if (world == null) {
            throw new ArgumentNullException("world", "world is null.");
        }

        if (targetStream == null) {
            throw new ArgumentNullException("targetStream", "targetStream is null.");
        }

        // Create a serialized world.
        SerializedWorldEd serializedWorld = new SerializedWorldEd(currentSaveVersion);

        // Save the world.
        SaveMethod save;
        // The stream is written only after the whole save method succeeds, so a failed save writes
        // nothing to it.
        if (saveMethods.TryGetValue(currentSaveVersion, out save)) {
            save(serializedWorld, world);
        } else {
            throw new Exception("Can't find a save method for version '" + currentSaveVersion + "'.");
        }

        // Save the serialized world into the target stream.
        serializedWorld.Save(targetStream);
    }

    /// <summary>
    /// <para>Loads the world from the stream into the target world.</para>
    /// </summary>
    /// <param name="targetWorld">The world to load the data into.</param>
    /// <param name="sourceStream">The stream to load from.</param>
    public void LoadWorldEditor(WorldEd targetWorld, Stream sourceStream)
    {
        if (targetWorld == null) {
            throw new ArgumentNullException("targetWorld", "targetWorld is null.");
        }

        if (sourceStream == null) {
            throw new ArgumentNullException("sourceStream", "sourceStream is null.");
        }

        // Load serialized world.
        SerializedWorldEd serializedWorld = SerializedWorldEd.Load(sourceStream);
        // Kept in a field so the dispatched load method can confirm, through CheckLoadVersion,
        // that it matches this file's version.
        currentLoadVersion = serializedWorld.Version;

        // Load the world.
        LoadEditorMethod load;
        if (loadEditorMethods.TryGetValue(currentLoadVersion, out load)) {
            load(serializedWorld, targetWorld);
        } else {
            throw new Exception("Can't find a load editor method for version '" + currentLoadVersion + "'.");
        }
    }

    public void LoadWorldGame(Stream sourceStream)
    {
        if (sourceStream == null) {
            throw new ArgumentNullException("sourceStream", "sourceStream is null.");
        }

        // Load serialized world.
        SerializedWorldEd serializedWorld = SerializedWorldEd.Load(sourceStream);
        // Same dispatch as the editor load, but the game load methods take no target world.
        currentLoadVersion = serializedWorld.Version;

        // Load the world.
        LoadGameMethod load;
        if (loadGameMethods.TryGetValue(currentLoadVersion, out load)) {
            load(serializedWorld);
        } else {
            throw new Exception("Can't find a load game method for version '" + currentLoadVersion + "'.");
        }
    }

    #region Version checking for save methods.

    private void CheckSaveVersion(string methodVersion)
    {
        // Catches a save method registered under a key other than its own version.
        if (currentSaveVersion != methodVersion) {
            throw new System.InvalidOperationException("Save version is " + currentSaveVersion
                    + " but a version " + methodVersion + " method is used.");
        }
    }

    #endregion version checking

    #region Version checking for load methods.

    private void CheckLoadVersion(string methodVersion)
    {
        // Catches a load method registered under a key other than its own version.
        if (currentLoadVersion != methodVersion) {
            throw new System.InvalidOperationException("Load version is " + currentLoadVersion
                    + " but a version " + methodVersion + " method is used.");
        }
    }

    #endregion version checking

    #region Save and load methods for the different block versions.

    /// <summary>
    /// Saves all the entities in the world and puts it as a block in the serialized world.
    /// </summary>
    private void SaveEntities(SerializedWorldEd serializedWorld, WorldEd world, string blockVersion)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (world == null) {
            throw new ArgumentNullException("world", "world is null.");
        }

        // Required because the serializer lookup that follows uses this as a dictionary key.
        if (String.IsNullOrEmpty(blockVersion)) {
            throw new ArgumentException("blockVersion is null or empty.", "blockVersion");
        }

        // Get the right serializer.
        IEntityBlockSerializerEd serializer = GetEntitySerializer(blockVersion);

        // Serialize the entities using the serializer.
        serializer.Save(serializedWorld, world);
    }

    /// <summary>
    /// Loads the entities from the serialized world and adds them to the target world.
    /// </summary>
    private void LoadEntitiesEditor(SerializedWorldEd serializedWorld, WorldEd targetWorld, string blockVersion)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (targetWorld == null) {
            throw new ArgumentNullException("targetWorld", "targetWorld is null.");
        }

        if (String.IsNullOrEmpty(blockVersion)) {
            throw new ArgumentException("blockVersion is null or empty.", "blockVersion");
        }

        // Get the right serializer.
        IEntityBlockSerializerEd serializer = GetEntitySerializer(blockVersion);

        // Deserialize the entities using the serializer.
        List<EntityEd> entities = serializer.LoadEditor(serializedWorld, PrefabMap);

        // Add all the entities to the world.
        foreach (EntityEd entity in entities) {
            // The serializer has already instantiated these entities. This only registers them
            // with the world, in file order.
            targetWorld.Add(entity);
        }
    }

    /// <summary>
    /// Takes the entities from the serialized world and instantiates them.
    /// </summary>
    private void LoadEntitiesGame(SerializedWorldEd serializedWorld, string blockVersion)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (String.IsNullOrEmpty(blockVersion)) {
            throw new ArgumentException("blockVersion is null or empty.", "blockVersion");
        }

        // Get the right serializer.
        IEntityBlockSerializerEd serializer = GetEntitySerializer(blockVersion);

        // Deserialize and instantiate the entities using the serializer.
        serializer.LoadGame(serializedWorld, PrefabMap);
    }

    /// <summary>
    /// Saves the level meta data and puts it as a block in the serialized world.
    /// </summary>
    private void SaveMetaData(SerializedWorldEd serializedWorld, CustomLevelMetaData data, string blockVersion)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (data == null) {
            throw new ArgumentNullException("data", "data is null.");
        }

        if (String.IsNullOrEmpty(blockVersion)) {
            throw new ArgumentException("blockVersion is null or empty.", "blockVersion");
        }

        // Get the right serializer.
        IMetaDataBlockSerializerEd serializer = GetMetaDataSerializer(blockVersion);

        // Serialize the meta data using the serializer.
        serializer.Save(serializedWorld, data);
    }

    /// <summary>
    /// Loads the level meta data from the serialized world.
    /// </summary>
    private CustomLevelMetaData LoadMetaData(SerializedWorldEd serializedWorld, string blockVersion)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (String.IsNullOrEmpty(blockVersion)) {
            throw new ArgumentException("blockVersion is null or empty.", "blockVersion");
        }

        // Get the right serializer.
        IMetaDataBlockSerializerEd serializer = GetMetaDataSerializer(blockVersion);

        // Deserialize and return the meta data using the serializer.
        return serializer.Load(serializedWorld);
    }

    #endregion block methods

    #region Setup

    private void SetupSerializers()
    {
        // Entity serializers.
        entitySerializers = new Dictionary<string, IEntityBlockSerializerEd>();
        // Each serializer is keyed by its own Version. A second serializer with the same version
        // makes Dictionary.Add throw ArgumentException.
        AddSerializer(new EntityBlockSerializer_0_1());

        // Meta data serializers.
        metaDataSerializers = new Dictionary<string, IMetaDataBlockSerializerEd>();
        AddSerializer(new MetaDataBlockSerializer_0_1());
    }

    private void AddSerializer(IEntityBlockSerializerEd instance)
    {
        entitySerializers.Add(instance.Version, instance);
    }

    private void AddSerializer(IMetaDataBlockSerializerEd instance)
    {
        metaDataSerializers.Add(instance.Version, instance);
    }

    /// <summary>
    /// A new file version needs its save method here and its load methods in SetupLoadMethods, all
    /// under the same key.
    /// </summary>
    private void SetupSaveMethods()
    {
        // Create dictionary for save methods.
        saveMethods = new Dictionary<string, SaveMethod>();

        // Add save methods.
        saveMethods.Add(version_0_1, Save_0_1);
    }

    private void SetupLoadMethods()
    {
        // Create dictionary for load methods.
        loadEditorMethods = new Dictionary<string, LoadEditorMethod>();
        // Load_0_1 is overloaded. Each dictionary's delegate type selects the editor or the game
        // overload.
        loadGameMethods = new Dictionary<string, LoadGameMethod>();

        // Add editor mode load methods.
        loadEditorMethods.Add(version_0_1, Load_0_1);

        // Add game mode load methods.
        loadGameMethods.Add(version_0_1, Load_0_1);
    }

    #endregion setup
}

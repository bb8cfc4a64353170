using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;


#region ShipBlueprint

/// <summary>
/// Class containing an overview of all the parts that make up a blueprint.
/// 
/// This class is used as a way to: build, save, load, and reconstruct a ship.
/// </summary>
public class ShipBlueprint : IEnumerable, IEquatable<ShipBlueprint>
{
    #region Nested Types

    /// <summary>
    /// Module blueprint.
    /// </summary>
    /// <remarks>
    /// This is a value type used to make copying more efficient.
    /// </remarks>
    public struct ModuleBlueprint
    {
        #region Variables

        /// <summary>
        /// Blueprint of ship module.
        /// </summary>
        public ShipModuleBlueprint Blueprint;

        /// <summary>
        /// Offset relative to root module.
        /// </summary>
        public Point Offset;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor used for making clones.
        /// </summary>
        /// <param name="blueprint">Blueprint of ship module.</param>
        /// <param name="offset">Offset relative to root module.</param>
        public ModuleBlueprint(ShipModuleBlueprint blueprint, Point offset)
        {
            this.Blueprint = blueprint;
            this.Offset = offset;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Specifies whether the module blueprint is for the root (0, 0) module or any child module.
        /// </summary>
        public bool IsRoot
        {
            // Only the offset is checked, so any module placed at (0, 0) counts as root.
            get { return Offset == Point.zero; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this module blueprint.
        /// </summary>
        /// <returns>A reference to the cloned module blueprint.</returns>
        public ModuleBlueprint Clone()
        {
            // Deep copy: the module blueprint is cloned and the offset is copied by value.
            return new ModuleBlueprint
            {
                Offset = Offset,
                Blueprint = Blueprint.Clone()
            };
        }

        #endregion
    }

    #endregion

    #region Constants

    /// <summary>
    /// Folder path containing ship assets.
    /// </summary>
    private const string ShipAssetFolder = "Ships/";

    /// <summary>
    /// Folder path containing tutorial ship assets.
    /// </summary>
    private const string TutorialFolder = "Tutorial/Ships/";

    /// <summary>
    /// File extension of ship blueprint files.
    /// </summary>
    public const string FileExtension = ".ship";

    /// <summary>
    /// Maximum number of saved ship slots users have.
    /// </summary>
    private const int maxShipCount = 65;

    /// <summary>
    /// Maximum allowed ship name length.
    /// </summary>
    public const int MaxShipNameLength = 25;

    /// <summary>
    /// Default ship name.
    /// </summary>
    public const string DefaultShipName = "DefaultShip";

    /// <summary>
    /// Current selected ship in campaign ship builder.
    /// </summary>
    internal static ShipBlueprint CurrentCampainShip;

    /// <summary>
    /// Current selected ship in VR ship builder.
    /// </summary>
    internal static ShipBlueprint CurrentVRShip;

    #endregion

    #region Variables

    /// <summary>
    /// List containing all ships a player can select to play with.
    /// </summary>
    private static List<ShipBlueprint> availableShips;

    /// <summary>
    /// Name of the ship to look for.
    /// </summary>
    private static string shipToSearchFor;

    /// <summary>
    /// Specifies whether this blueprint has been saved or not.
    /// </summary>
    public bool Saved;

    /// <summary>
    /// Blueprints of each piece that makes up this ship.
    /// </summary>
    private List<ModuleBlueprint> blueprints = new List<ModuleBlueprint>();

    /// <summary>
    /// Used by the ship builder UI.
    /// </summary>
    private string name;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    private ShipBlueprint()
    {
    }

    /// <summary>
    /// Constructor that sets the root module.
    /// </summary>
    /// <param name="root">Blueprint of the root module.</param>
    private ShipBlueprint(ShipModuleBlueprint root)
    {
        this.blueprints.Add(new ModuleBlueprint(root, Point.zero));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets an enumerator that iterates through all the module blueprints of this ship blueprint.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        foreach (ModuleBlueprint blueprint in this.blueprints)
        {
            yield return blueprint;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the folder path containing the ship assets.
    /// </summary>
    public static string SaveLoadFolder
    {
        get { return FilePath.UserCreatedContentPathCloud + ShipAssetFolder; }
    }

    /// <summary>
    /// These numbers are written as the leading Int32 of every ship file and asset. Changing them
    /// breaks reading existing data.
    /// </summary>
    private enum FileFormat
    {
        V1 = 1,
        V2 = 2
    }

    /// <summary>
    /// Every save path writes this version, while reading still accepts V1.
    /// </summary>
    private static FileFormat latestFileFormat
    {
        get { return FileFormat.V2; }
    }

    /// <summary>
    /// Gets the full file path to the saved ships file.
    /// </summary>
    private static string shipFileName
    {
        get
        {
            return FilePath.UserCreatedContentPathCloud + "Ships.data";
        }
    }

    /// <summary>
    /// The number of saved ship slots a player has left.
    /// </summary>
    public static int ShipSlotsLeft
    {
        get
        {
            if (availableShips == null)
            {
                availableShips = CloudLoadShips();
            }

            // The cache keeps the default ship at index 0, and it does not take a slot. Example:
            // the default plus 10 saved ships is 11 entries, giving 65 - 10 = 55.
            return maxShipCount - (availableShips.Count - 1);
        }
    }

    /// <summary>
    /// Gets or sets the name of this ship blueprint.
    /// </summary>
    /// <remarks>
    /// Used by UI.
    /// </remarks>
    public string Name
    {
        get
        {
            return this.name;
        }

        set
        {
            this.name = value;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds a child module with a offset relative to the root module.
    /// </summary>
    /// <param name="moduleBlueprint">Blueprint of the child module.</param>
    /// <param name="offset">Offset relative to root module.</param>
    public void AddModule(ShipModuleBlueprint moduleBlueprint, Point offset)
    {
        // A clone is stored, not the caller's instance.
        this.blueprints.Add(new ModuleBlueprint(moduleBlueprint.Clone(), offset));
    }

    /// <summary>
    /// Clones this ship blueprint.
    /// </summary>
    /// <returns>A reference to the cloned ship blueprint.</returns>
    public ShipBlueprint Clone()
    {
        // Copies the name and Saved flag and clones every module, so the copy shares no module
        // blueprints with this one.
        ShipBlueprint clone = new ShipBlueprint();
        clone.name = this.name;

        clone.Saved = this.Saved;
        foreach (ModuleBlueprint blueprint in this.blueprints)
        {
            clone.blueprints.Add(blueprint.Clone());
        }

        return clone;
    }

    #endregion

    #region Save & Load

    /// <summary>
    /// Saves a ship to a file at the built-in save location.
    /// </summary>
    /// <param name="blueprint">The ship to save.</param>
    public static void SaveShip(ShipBlueprint blueprint)
    {
        // A saved name must be non-empty, at most 25 characters, and not the default ship name in
        // any casing.
        if (blueprint.Name == null || blueprint.Name == string.Empty)
        {
            throw new ArgumentException("Can only save a ship blueprint if it has a name.");
        }

        if (blueprint.Name.Length > MaxShipNameLength)
        {
            throw new ArgumentException("Ship name too long.");
        }

        if (IsReadOnly(blueprint.Name))
        {
            throw new UnauthorizedAccessException("Can't save to a read only file/asset.");
        }

        // The cache is loaded first so CloudSave rewrites the full list and keeps the existing
        // ships.
        if (availableShips == null)
        {
            availableShips = CloudLoadShips();
        }

        CloudSave(blueprint);
    }

    /// <summary>
    /// Loads all the ships saved by the user.
    /// </summary>
    /// <returns>
    /// A list containing all the ships.
    /// </returns>
    public static List<ShipBlueprint> LoadShips()
    {
        if (availableShips == null)
        {
            availableShips = CloudLoadShips();
        }

        // Returns a copy of the list, so callers cannot reorder or resize the cache. The
        // blueprints themselves are shared.
        return new List<ShipBlueprint>(availableShips);
    }

    /// <summary>
    /// Deletes a ship from saved ships.
    /// </summary>
    /// <param name="shipName">Name of the ship to remove.</param>
    public static void DeleteShip(string shipName)
    {
        // Deleting an unknown name does nothing. The file is rewritten only when a ship was
        // removed.
        if (IsReadOnly(shipName))
        {
            throw new UnauthorizedAccessException("Can't delete a read only file/asset.");
        }

        if (availableShips == null)
        {
            availableShips = CloudLoadShips();
        }

        int shipIndex = CloudFindShipIndex(shipName);
        if (shipIndex >= 0)
        {
            availableShips.RemoveAt(shipIndex);
            CloudSaveShips();
        }
    }

    /// <summary>
    /// Converts old style ship files to the new system.
    /// </summary>
    public static void ConvertOldShips()
    {
        // Runs only for local storage. A missing folder means there is nothing to migrate.
        if (CloudFile.UsingSteam || !System.IO.Directory.Exists(SaveLoadFolder))
        {
            return;
        }

        string[] shipPaths = System.IO.Directory.GetFiles(SaveLoadFolder, "*" + FileExtension);

        if (shipPaths.Length == 0)
        {
            return;
        }

        List<ShipBlueprint> oldShips = new List<ShipBlueprint>();
        foreach (string path in shipPaths)
        {
            using (System.IO.FileStream readerStream = System.IO.File.OpenRead(path))
            {
                // Old per-ship files hold a single V1 blueprint with no leading version number.
                ShipBlueprint blueprint = LoadFromOldStream(readerStream);
                readerStream.Close();

                oldShips.Add(blueprint);
            }
        }

        List<ShipBlueprint> newShips = CloudLoadShips();
        // Converted ships are merged into a fresh load of the saved list, which replaces the
        // cache.
        availableShips = new List<ShipBlueprint>(newShips);

        foreach (ShipBlueprint oldShip in oldShips)
        {
            bool isNewName = true;

            foreach (ShipBlueprint newShip in newShips)
            {
                // An old ship whose name matches a saved ship, ignoring case, is dropped rather
                // than overwriting it.
                if (String.Compare(oldShip.Name, newShip.Name, true) == 0)
                {
                    isNewName = false;
                    break;
                }
            }

            if (isNewName)
            {
                availableShips.Add(oldShip);
            }
        }

        // The merged list is saved before any old file is deleted. If saving throws, the old files
        // stay in place.
        CloudSaveShips();

        foreach (string path in shipPaths)
        {
            System.IO.File.Delete(path);
        }
        System.IO.Directory.Delete(SaveLoadFolder);
    }

    /// <summary>
    /// Saves a ship to a file in a specific folder.
    /// </summary>
    /// <param name="blueprint">The ship to save.</param>
    private static void CloudSave(ShipBlueprint blueprint)
    {
        // Names match ignoring case, so saving "Alpha" over "alpha" replaces that entry and keeps
        // the new spelling.
        var index = CloudFindShipIndex(blueprint.Name);

        if (index >= 0)
        {
            availableShips[index] = blueprint;
        }
        else
        {
            availableShips.Add(blueprint);
        }

        CloudSaveShips();
    }

    /// <summary>
    /// Saves all the ships to file.
    /// </summary>
    private static void CloudSaveShips()
    {
        // Index 0 always holds the default ship. It is lifted out so sorting by name leaves it
        // first, which SaveShips_2 and ShipSlotsLeft rely on.
        var defaultShip = availableShips[0];
        availableShips.RemoveAt(0);
        availableShips.Sort(SortShips);
        availableShips.Insert(0, defaultShip);

        // The whole file is built in memory and handed to CloudFile in one write.
        var fileStream = CloudOpenShipsFileWrite();

        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fileStream);
        SaveShips(writer, latestFileFormat);
        writer.Flush();
        fileStream.Flush();

        CloudFile.WriteToFile(shipFileName, fileStream.ToArray());
    }

    /// <summary>
    /// Sorts all ships on their name.
    /// </summary>
    /// <param name="x">One ship.</param>
    /// <param name="y">Another ship.</param>
    /// <returns>The lexical value between the ships' name.</returns>
    private static int SortShips(ShipBlueprint x, ShipBlueprint y)
    {
        // Case-insensitive comparison using the current culture.
        return String.Compare(x.Name, y.Name, true);
    }

    /// <summary>
    /// Searches for a ship name in all the saved ships.
    /// </summary>
    /// <param name="shipName">Name of the ship to search for.</param>
    /// <returns>Index of the ship if found; otherwise -1.</returns>
    private static int CloudFindShipIndex(string shipName)
    {
        // FindIndex's predicate receives only the blueprint, so the name travels through this
        // static field. It must be set right before the search.
        ShipBlueprint.shipToSearchFor = shipName;
        return availableShips.FindIndex(CloudFindShip);
    }

    /// <summary>
    /// Checks if the given blueprint has the same name as the ship to search for.
    /// </summary>
    /// <param name="blueprint">The blueprint to check.</param>
    /// <returns>True if strint match; otherwise false.</returns>
    private static bool CloudFindShip(ShipBlueprint blueprint)
    {
        // Ignores case using invariant culture rules.
        return String.Compare(blueprint.Name, shipToSearchFor, true, CultureInfo.InvariantCulture) == 0;
    }

    /// <summary>
    /// Loads all saved ships.
    /// </summary>
    /// <returns>A list containing the default ship followed by all saved ships.</returns>
    private static List<ShipBlueprint> CloudLoadShips()
    {
        List<ShipBlueprint> ships = new List<ShipBlueprint>();
        // The default ship comes from the built-in asset. It goes to index 0 whether or not a save
        // file exists.
        ships.Add(LoadDefaultShip());
        
        if (!CloudFile.FileExists(shipFileName))
        {
            CloudCreateEmptyShipsFile();
            return ships;
        }
        
        var fileStream = CloudOpenShipsFileRead();
        System.IO.BinaryReader reader = new System.IO.BinaryReader(fileStream);

        // Layout: Int32 version, then Int32 ship count, then each ship as written by the matching
        // WriteBlueprint method.
        int fileVersion = reader.ReadInt32();

        LoadShips(ships, reader, (FileFormat)fileVersion);

        reader.Close();
        fileStream.Close();

        return ships;
    }

    /// <summary>
    /// Creates a empty/initial ship file.
    /// </summary>
    private static void CloudCreateEmptyShipsFile()
    {
        availableShips = new List<ShipBlueprint>();
        availableShips.Add(null);
        CloudSaveShips();
    }

    /// <summary>
    /// Opens the file containing all ships and returns a stream to it.
    /// </summary>
    /// <returns>A stream to the file containing ships.</returns>
    private static System.IO.MemoryStream CloudOpenShipsFileRead()
    {
        return new System.IO.MemoryStream(CloudFile.ReadFromFile(shipFileName));
    }

    /// <summary>
    /// Opens the file containing all ships and returns a stream to it.
    /// </summary>
    /// <returns>A stream to the file containing ships.</returns>
    private static System.IO.MemoryStream CloudOpenShipsFileWrite()
    {
        return new System.IO.MemoryStream();
    }

    /// <summary>
    /// Specifies whether a ship file/asset is read only, in which case it can't be saved.
    /// </summary>
    public static bool IsReadOnly(string shipName)
    {
        // Only the default ship name is read-only, compared ordinally and ignoring case.
        return String.Equals(shipName, ShipBlueprint.DefaultShipName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Loads the default ship used in the game and ship builder.
    /// </summary>
    public static ShipBlueprint LoadDefaultShip()
    {
        string assetPath = ShipAssetFolder + ShipBlueprint.DefaultShipName;
        return LoadShipFromAsset(assetPath);
    }

    /// <summary>
    /// Loads a ship blueprint from an asset found in tutorial folder.
    /// </summary>
    /// <param name="shipName">The file (aset) name.</param>
    /// <returns>The ship blueprint.</returns>
    public static ShipBlueprint LoadTutorialShip(string shipName)
    {
        if (String.IsNullOrEmpty(shipName))
        {
            throw new ArgumentException(@"shipName is null or empty.", "shipName");
        }

        string assetPath = TutorialFolder + shipName;
        return LoadShipFromAsset(assetPath);
    }

    /// <summary>
    /// Loads the VR ship from the given ship asset.
    /// </summary>
    /// <returns>The VR ship blueprint.</returns>
    public static ShipBlueprint LoadVRShip(ShipAsset shipAsset)
    {
        if (shipAsset == null)
        {
            throw new ArgumentNullException("shipAsset", @"shipAsset is null.");
        }
        else
        {
            return LoadShipFromAsset(shipAsset);
        }
    }

    /// <summary>
    /// Loads a ship blueprint from an asset.
    /// </summary>
    /// <param name="assetName">The asset file name.</param>
    /// <returns>The ship blueprint.</returns>
    private static ShipBlueprint LoadShipFromAsset(string assetName)
    {
        if (string.IsNullOrEmpty(assetName))
        {
            throw new ArgumentException("assetName is null or empty.", "assetName");
        }

        // The path is relative to a Resources folder and has no extension. A missing asset gives
        // null, which this method returns.
        ShipAsset asset = UnityEngine.Resources.Load(assetName, typeof(ShipAsset)) as ShipAsset;

        if (asset != null)
        {
            return LoadShipFromAsset(asset);
        }

        return null;
    }

    /// <summary>
    /// Loads a ship blueprint from an asset.
    /// </summary>
    /// <param name="asset">The ship asset file.</param>
    /// <returns>The ship blueprint.</returns>
    private static ShipBlueprint LoadShipFromAsset(ShipAsset asset)
    {
        if (asset == null)
        {
            throw new ArgumentNullException("asset", "asset is null.");
        }

        // Asset data is an Int32 version followed by a single blueprint with no ship count, the
        // same layout SaveToFile writes.
        System.IO.Stream stream = new System.IO.MemoryStream(asset.ShipData, false);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

        ShipBlueprint blueprint;
        FileFormat fileVersion = (FileFormat)reader.ReadInt32();

        switch (fileVersion)
        {
            case FileFormat.V1:
                blueprint = ReadBlueprint_1(reader);
                break;
            case FileFormat.V2:
                blueprint = ReadBlueprint_2(reader);
                break;
            default:
                // An unknown version throws before anything is returned.
                throw new Exception("Can't load ships. Unknown file format. '" + fileVersion + "'");
        }
        reader.Close();
        stream.Close();

        return blueprint;
    }

    /// <summary>
    /// Loads all saved ships.
    /// </summary>
    private static void LoadShips(List<ShipBlueprint> ships, System.IO.BinaryReader reader, FileFormat fileVersion)
    {
        switch(fileVersion)
        {
            case FileFormat.V1:
                LoadShips_1(ships, reader);
                break;
            case FileFormat.V2:
                LoadShips_2(ships, reader);
                break;
            default:
                throw new Exception("Can't load ships. Unknown file format. '" + fileVersion + "'");
        }
    }

    /// <summary>
    /// Loads all saved ships.
    /// </summary>
    private static void LoadShips_1(List<ShipBlueprint> ships, System.IO.BinaryReader reader)
    {
        int blueprintCount = reader.ReadInt32();
        for (int i = 0; i < blueprintCount; i++)
        {
            ships.Add(ReadBlueprint_1(reader));
        }
    }

    /// <summary>
    /// Loads all saved ships.
    /// </summary>
    private static void LoadShips_2(List<ShipBlueprint> ships, System.IO.BinaryReader reader)
    {
        int blueprintCount = reader.ReadInt32();
        for (int i = 0; i < blueprintCount; i++)
        {
            ships.Add(ReadBlueprint_2(reader));
        }
    }

    /// <summary>
    /// Loads a ship configuration from file.
    /// </summary>
    private static ShipBlueprint ReadBlueprint_1(System.IO.BinaryReader reader)
    {
        string savedName = reader.ReadString();
        int blueprintCount = reader.ReadInt32();
        List<ModuleBlueprint> blueprints = new List<ModuleBlueprint>(blueprintCount);
        for (int i = 0; i < blueprintCount; i++)
        {
            // V1 data carries no module type, so every module is read as "Standard".
            string blueprintType = "Standard";
            string blueprintName = reader.ReadString();
            string bindingName = reader.ReadString();
            // The read order must match WriteBlueprint_1: name, binding string, rotation, x, y.
            Rotation45 rotation = (Rotation45)reader.ReadInt32();
            int offsetX = reader.ReadInt32();
            int offsetY = reader.ReadInt32();

            ShipModuleBlueprint blueprint = new ShipModuleBlueprint(blueprintType, blueprintName, bindingName, rotation);
            blueprints.Add(new ModuleBlueprint(blueprint, new Point(offsetX, offsetY)));
        }

        // The first module becomes the root at (0, 0), and its stored offset is not used. A module
        // count of zero throws here.
        ShipBlueprint ship = new ShipBlueprint(blueprints[0].Blueprint);
        for (int i = 1; i < blueprints.Count; i++)
        {
            // The private AddModule stores each module as read, without cloning.
            ship.AddModule(blueprints[i]);
        }

        ship.Name = savedName;
        return ship;
    }

    /// <summary>
    /// Loads a ship configuration from file.
    /// </summary>
    private static ShipBlueprint ReadBlueprint_2(System.IO.BinaryReader reader)
    {
        string savedName = reader.ReadString();
        int blueprintCount = reader.ReadInt32();
        List<ModuleBlueprint> blueprints = new List<ModuleBlueprint>(blueprintCount);
        for (int i = 0; i < blueprintCount; i++)
        {
            string blueprintName = reader.ReadString();
            // V2 replaces the binding string with a KeyBinding record. The field order must match
            // WriteBlueprint_2.
            KeyBinding binding = KeyBinding.Load(reader);
            Rotation45 rotation = (Rotation45)reader.ReadInt32();
            int offsetX = reader.ReadInt32();
            int offsetY = reader.ReadInt32();

            ShipModuleBlueprint blueprint = new ShipModuleBlueprint("Standard", blueprintName, binding, rotation);
            blueprints.Add(new ModuleBlueprint(blueprint, new Point(offsetX, offsetY)));
        }

        return CreateBlueprint(savedName, blueprints);
    }

    /// <summary>
    /// Creates a shipblueprint from multiple ship module blueprints.
    /// </summary>
    /// <param name="shipName">Name of the ship.</param>
    /// <param name="blueprints">The blueprints.</param>
    /// <returns>A ship blueprint created by connecting the module blueprints.
    /// The ship name is set to <paramref name="shipName"/>.</returns>
    private static ShipBlueprint CreateBlueprint(string shipName, List<ModuleBlueprint> blueprints)
    {
        // Same root rule as V1: the first entry goes to (0, 0) and its stored offset is ignored.
        // An empty list throws.
        ShipBlueprint ship = new ShipBlueprint(blueprints[0].Blueprint);
        for (int i = 1; i < blueprints.Count; i++)
        {
            ship.AddModule(blueprints[i]);
        }

        ship.Name = shipName;
        return ship;
    }

    /// <summary>
    /// Saves the current ship blueprint to a file at a specific folder.
    /// </summary>
    /// <param name="fullFileName">Name of the ship, as well as its path.</param>
    public void SaveToFile(string fullFileName)
    {
        using (System.IO.FileStream stream = System.IO.File.Create(fullFileName))
        {
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

            // latestFileFormat is always V2, so only the V2 branch runs.
            writer.Write((int)latestFileFormat);

            switch (latestFileFormat)
            {
                case FileFormat.V1:
                    throw new InvalidOperationException(
                        string.Format("Can't save using version {0} anymore.", latestFileFormat));
                case FileFormat.V2:
                    this.WriteBlueprint_2(writer);
                    break;
                default:
                    throw new Exception("Can't save ships. Unknown file format. '" + latestFileFormat + "'");
            }

            writer.Flush();
            stream.Flush();

            writer.Close();
            stream.Close();
        }
    }

    /// <summary>
    /// Saves all ships to the given writer.
    /// </summary>
    /// <param name="writer">The writer to save the ships to.</param>
    private static void SaveShips(System.IO.BinaryWriter writer, FileFormat fileVersion)
    {
        // This Int32 is the version CloudLoadShips reads first.
        writer.Write((int)fileVersion);
        switch (fileVersion)
        {
            case FileFormat.V1:
                throw new InvalidOperationException(
                    string.Format("Can't save using version {0} anymore.", latestFileFormat));
            case FileFormat.V2:
                SaveShips_2(writer);
                break;
            default:
                throw new Exception("Can't save ships. Unknown file format. '" + fileVersion + "'");
        }
    }

    /// <summary>
    /// Saves all ships to the given writer.
    /// </summary>
    /// <param name="writer">The writer to save the ships to.</param>
    private static void SaveShips_1(System.IO.BinaryWriter writer)
    {
        // The count excludes the default ship at index 0, which is rebuilt from its asset on load.
        writer.Write(availableShips.Count - 1);

        //Default ship should not be saved.
        for (int i = 1; i < availableShips.Count; i++)
        {
            availableShips[i].WriteBlueprint_1(writer);
        }
    }

    /// <summary>
    /// Saves all ships to the given writer.
    /// </summary>
    /// <param name="writer">The writer to save the ships to.</param>
    private static void SaveShips_2(System.IO.BinaryWriter writer)
    {
        writer.Write(availableShips.Count - 1);

        //Default ship should not be saved.
        for (int i = 1; i < availableShips.Count; i++)
        {
            availableShips[i].WriteBlueprint_2(writer);
        }
    }

    /// <summary>
    /// Saves this ship blueprint to the given writer.
    /// </summary>
    /// <param name="writer">The writer to save this ship to.</param>
    private void WriteBlueprint_1(System.IO.BinaryWriter writer)
    {
        // BinaryWriter length-prefixes each string. This field order is what ReadBlueprint_1
        // expects.
        writer.Write(this.Name);
        writer.Write(this.blueprints.Count);
        foreach (ModuleBlueprint blueprint in this.blueprints)
        {
            writer.Write(blueprint.Blueprint.Name);
            writer.Write(blueprint.Blueprint.OldKeyBinding);
            writer.Write((int)blueprint.Blueprint.Rotation);
            writer.Write(blueprint.Offset.x);
            writer.Write(blueprint.Offset.y);
        }
    }
    
    /// <summary>
    /// Saves this ship blueprint to the given writer.
    /// </summary>
    /// <param name="writer">The writer to save this ship to.</param>
    private void WriteBlueprint_2(System.IO.BinaryWriter writer)
    {
        // The field order must match ReadBlueprint_2, including the KeyBinding record.
        writer.Write(this.Name);
        writer.Write(this.blueprints.Count);
        foreach (ModuleBlueprint blueprint in this.blueprints)
        {
            writer.Write(blueprint.Blueprint.Name);
            blueprint.Blueprint.KeyBinding.Save(writer);
            writer.Write((int)blueprint.Blueprint.Rotation);
            writer.Write(blueprint.Offset.x);
            writer.Write(blueprint.Offset.y);
        }
    }

    #endregion

    #region Equality

    /// <see cref="IEquatable{T}.Equals(T)"/>
    bool IEquatable<ShipBlueprint>.Equals(ShipBlueprint other)
    {
        // Order-sensitive: modules must match pairwise by index. Names and Saved are not compared.
        // IsSameShip ignores module order instead.
        if (this.blueprints.Count != other.blueprints.Count)
        {
            return false;
        }

        EqualityComparer<ShipModuleBlueprint> comparer = EqualityComparer<ShipModuleBlueprint>.Default;
        for (int i = 0; i < this.blueprints.Count; i++)
        {
            if (this.blueprints[i].Offset != other.blueprints[i].Offset ||
                !comparer.Equals(this.blueprints[i].Blueprint, other.blueprints[i].Blueprint))
            {
                return false;
            }
        }

        return true;
    }
    
    #endregion

    #region Backdoor functions

    /// <summary>
    /// Adds a module blueprint to the current configuration.
    /// </summary>
    /// <param name="moduleBlueprint">Blueprint of the module to add.</param>
    private void AddModule(ModuleBlueprint moduleBlueprint)
    {
        // Stores the module as given, without cloning, unlike the public overload.
        this.blueprints.Add(moduleBlueprint);
    }

    /// <summary>
    /// Loads old ship blueprint from a file name stream.
    /// </summary>
    /// <param name="fileStream">The stream to read from to create a ship blueprint.</param>
    private static ShipBlueprint LoadFromOldStream(System.IO.FileStream fileStream)
    {
        // Closing this reader also closes the file stream passed in.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(fileStream);

        ShipBlueprint ship = ReadBlueprint_1(reader);

        reader.Close();

        return ship;
    }

    /// <summary>
    /// Creates an empty blueprint with the root module.
    /// </summary>
    /// <returns>A new ship blueprint with the root module.</returns>
    /// <param name="rootModule">The root module to create an empty blueprint for.</param>
    public static ShipBlueprint CreateFromScratch(ShipModuleBlueprint rootModule)
    {
        return new ShipBlueprint(rootModule);
    }

    /// <summary>
    /// Specifies whether the two ships are the same.
    /// </summary>
    /// <param name="lhs">One ship.</param>
    /// <param name="rhs">The other ship.</param>
    /// <returns>True if the two ships are the same; otherwise false.</returns>
    public static bool IsSameShip(ShipBlueprint lhs, ShipBlueprint rhs)
    {
        // Two null ships count as the same ship.
        if (lhs == null && lhs == rhs)
        {
            return true;
        }

        if (lhs == null || rhs == null)
        {
            return false;
        }

        if (lhs.blueprints.Count != rhs.blueprints.Count)
        {
            return false;
        }

        // Each lhs module needs a module in rhs with the same offset for which ModuleEquals holds.
        // Order is ignored and names are not compared.
        for (int i = 0; i < lhs.blueprints.Count; i++)
        {
            bool found = false;
            for (int j = 0; j < rhs.blueprints.Count; j++)
            {
                ModuleBlueprint l = lhs.blueprints[i];
                ModuleBlueprint r = rhs.blueprints[j];
                if (l.Offset == r.Offset && l.Blueprint.ModuleEquals(r.Blueprint))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                return false;
            }
        }

        return true;
    }

    #endregion
}

#endregion

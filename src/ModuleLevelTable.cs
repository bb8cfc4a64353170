/*
 * Holds, in static arrays, the modules each level has and a default set, built once by Initialize,
 * which must run before either getter because both index those arrays directly. The getters return
 * fresh arrays so callers can change their copy without altering the shared table. While building,
 * Initialize logs IDs that are out of range and throws on a repeated ID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains the modules assigned to each level and the default modules.
/// </summary>
public static class ModuleLevelTable
{
    /// <summary>
    /// Stores a module type and its ID.
    /// </summary>
    public struct Item
    {
        public ModuleType Module;
        public int ID;
        
        /// <summary>
        /// Contructs a new object with the specified parameters.
        /// </summary>
        public Item(ModuleType type, int id)
        {
            Module = type;
            ID = id;
        }
    }

    /// <summary>
    /// Outer index is the local level ID, 0 to 10; inner arrays list that level's modules, and IDs
    /// run consecutively across levels from 0 to 53.
    /// </summary>
    private static Item[][] modules;
    /// <summary>
    /// Every default item carries ID -1, so defaults are told apart from level modules by ID.
    /// </summary>
    private static Item[] defaultModules;
    
    /// <summary>
    /// Returns a copy of the modules of the specified level.
    /// </summary>
    public static Item[] GetLevelModules(int localLevelID)
    {
        // Throws if the ID is outside 0 to 10, or if Initialize has not run and the table is still
        // null.
        Item[] shipModules =  modules[localLevelID];
        Item[] clonedModules = new Item[shipModules.Length];
        
        // Item is a struct, so each assignment copies the values and changes to the returned array
        // never reach the table.
        for (int i = 0; i < shipModules.Length; ++i)
            clonedModules[i] = shipModules[i];
        return clonedModules;
    }
    
    /// <summary>
    /// Returns a copy of the default modules.
    /// </summary>
    public static Item[] GetDefaultModules()
    {
        // For example, this returns six items: two ModuleJ followed by four RocketSmall.
        Item[] clonedModules = new Item[defaultModules.Length];
        
        for (int i = 0; i < clonedModules.Length; ++i)
            clonedModules[i] = defaultModules[i];
        return clonedModules;
    }
    
    /// <summary>
    /// Builds the module tables and checks the module IDs.
    /// </summary>
    public static void Initialize()
    {
        // A non-null table means it has been built already, so repeat calls return at once and
        // keep the existing arrays.
        if (modules != null)
            return;
        
        // The first level has four modules and each of the other ten has five, giving 54 IDs in
        // all, 0 through 53.
        modules = new Item[][]
        {
            new Item[] { new Item(ModuleType.ModuleI, 0),
                         new Item(ModuleType.ModuleI, 1),
                         new Item(ModuleType.ModuleL, 2),
                         new Item(ModuleType.ModuleY, 3) },
            new Item[] { new Item(ModuleType.ModuleI, 4),
                         new Item(ModuleType.RocketSmall, 5),
                         new Item(ModuleType.ModuleJ, 6),
                         new Item(ModuleType.ModuleY, 7),
                         new Item(ModuleType.RocketMedium, 8) },
            new Item[] { new Item(ModuleType.ModuleJ, 9),
                         new Item(ModuleType.ModuleJ, 10),
                         new Item(ModuleType.ModuleV, 11),
                         new Item(ModuleType.ModuleV, 12),
                         new Item(ModuleType.ToolTractorBeamPull, 13) },
            new Item[] { new Item(ModuleType.ModuleL, 14),
                         new Item(ModuleType.ModuleI, 15),
                         new Item(ModuleType.ModuleJ, 16),
                         new Item(ModuleType.ModuleY, 17),
                         new Item(ModuleType.RocketMedium, 18) },
            new Item[] { new Item(ModuleType.RocketLarge, 19),
                         new Item(ModuleType.ModuleI, 20),
                         new Item(ModuleType.ModuleI, 21),
                         new Item(ModuleType.ToolTractorBeamPush, 22),
                         new Item(ModuleType.ModuleJ, 23) },
            new Item[] { new Item(ModuleType.ModuleI, 24),
                         new Item(ModuleType.ModuleL, 25),
                         new Item(ModuleType.ModuleT, 26),
                         new Item(ModuleType.ModuleV, 27),
                         new Item(ModuleType.ModuleY, 28) },
            new Item[] { new Item(ModuleType.ToolTractorBeamPull, 29),
                         new Item(ModuleType.ModuleI, 30),
                         new Item(ModuleType.ModuleI, 31),
                         new Item(ModuleType.ModuleJ, 32),
                         new Item(ModuleType.ModuleV, 33) },
            new Item[] { new Item(ModuleType.RocketSmall, 34),
                         new Item(ModuleType.ModuleL, 35),
                         new Item(ModuleType.ModuleT, 36),
                         new Item(ModuleType.ModuleX, 37),
                         new Item(ModuleType.RocketMedium, 38) },
            new Item[] { new Item(ModuleType.ModuleI, 39),
                         new Item(ModuleType.ModuleX, 40),
                         new Item(ModuleType.RocketLarge, 41),
                         new Item(ModuleType.ModuleT, 42),
                         new Item(ModuleType.ToolTractorBeamPush, 43) },
            new Item[] { new Item(ModuleType.ModuleX, 44),
                         new Item(ModuleType.ModuleL, 45),
                         new Item(ModuleType.ModuleT, 46),
                         new Item(ModuleType.ModuleV, 47),
                         new Item(ModuleType.ModuleY, 48) },
            new Item[] { new Item(ModuleType.RocketMedium, 49),
                         new Item(ModuleType.ModuleV, 50),
                         new Item(ModuleType.ModuleL, 51),
                         new Item(ModuleType.ModuleX, 52),
                         new Item(ModuleType.ModuleT, 53) }
        };
        
        defaultModules = new Item[]
        {
            new Item(ModuleType.ModuleJ, -1),
            new Item(ModuleType.ModuleJ, -1),
            new Item(ModuleType.RocketSmall, -1),
            new Item(ModuleType.RocketSmall, -1),
            new Item(ModuleType.RocketSmall, -1),
            new Item(ModuleType.RocketSmall, -1)
        };
        
        // Used only as a set of IDs seen so far; the stored value 0 is never read.
        Dictionary<int, int> idOccurance = new Dictionary<int, int>();
        // Only level modules are checked, so the -1 IDs of the defaults are never flagged.
        foreach (Item[] items in modules)
        {
            foreach (Item item in items)
            {
                if (item.ID < 0)
                    Debug.LogError("Invalid ID");
                // The bound 53 matches the highest ID in the table, so adding modules means
                // raising it.
                if (item.ID > 53)
                    Debug.LogError("To high ID");
                
                // Dictionary.Add throws ArgumentException when the key already exists, so a
                // duplicate ID stops Initialize, after both arrays have been assigned.
                idOccurance.Add(item.ID, 0);
            }
        }
    }
    
    /// <summary>
    /// Get the name of the passed module type.
    /// </summary>
    public static string GetModuleName(ModuleType module)
    {
        // Uses the enum's integer value as the index, so ModuleNames must list names in ModuleType
        // order.
        return Profiles.ModuleNames[(int)module];
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps three separate availability pools (profile, custom, unlimited), each keyed by GetID. Mode
/// picks the pool that every query and change uses, and only that pool's module objects stay
/// active.
/// </summary>
public class ShipBuilderModuleTracker
{

	#region Fields

	private ShipParts mode;

	private Dictionary<string, Module> profileModules = new Dictionary<string, Module>();
	private Dictionary<string, Module> customModules = new Dictionary<string, Module>();
	private Dictionary<string, Module> unlimitedModulesList = new Dictionary<string, Module>();

	#endregion

	#region Constructor

	public ShipBuilderModuleTracker()
	{
		// Mode is set while all pools are still empty. The HideModules call after the loop is what
		// hides the unlimited modules added here.
		Mode = ShipParts.Unlocked;

		foreach (string moduleName in Profiles.ModuleNames)
		{
			ShipModuleBlueprint blueprint = new ShipModuleBlueprint ("Standard", moduleName);
			ShipModuleSB home = blueprint.CreateShipBuilderModule(Profiles.ModuleTrackerFolder.transform);
			home.transform.localPosition = Vector3.zero;
			UnityEngine.Object.DontDestroyOnLoad(home);
			// Unlimited modules start with a total of zero. Most availability methods return early
			// in Unlimited mode, but GetTotalModuleCount still reports this zero.
			Module homeModule = new Module (0, home);

			// Every entry gets the "Standard" theme, so a repeated name in Profiles.ModuleNames
			// makes Add throw.
			unlimitedModulesList.Add (GetID (home), homeModule);
		}

		HideModules ();
	}

	#endregion

	#region Properties

	public ShipParts Mode
	{
		get { return mode; }
		// Re-runs visibility on every assignment, even when the value is unchanged.
		set { mode = value; HideModules (); }
	}

	#endregion

	#region Public

	public Module AddModule(ShipModuleSB module, int totalAvailable)
	{
		return AddModule (module, totalAvailable, profileModules);
	}
	
	/// <summary>
	/// Clears the custom modules. Used for loading new AI ship modules that
	/// are not in the profile.
	/// </summary>
	public void ClearCustomModules()
	{
		foreach (Module module in customModules.Values)
		{
			module.ShipModule.DestroySelf();
		}
		
		customModules.Clear ();
	}
	
	/// <summary>
	/// Adds a module to the custom list. Used for loading new AI ship modules that
	/// are not in the profile.
	/// </summary>	
	public Module AddCustomModule(ShipModuleSB module, int totalAvailable)
	{
		return AddModule (module, totalAvailable, customModules);
	}
	
	/// <summary>
	/// Only the target pool is checked for duplicates, so the same type may exist in several pools.
	/// The module is kept alive across scene loads.
	/// </summary>
	static Module AddModule(ShipModuleSB module, int totalAvailable, Dictionary<string, Module> target)
	{
		string ID = GetID (module);
		
		if (target.ContainsKey (ID))
		{
			throw new ArgumentException ("Can't add a module twice (" + ID + ").", "module");
		}
		
		UnityEngine.Object.DontDestroyOnLoad(module);
		Module container = new Module (totalAvailable, module);
		target.Add (ID, container);
		
		return container;
	}

	/// <summary>
	/// Searches only the pool of the current mode. Returns null when the type is absent there.
	/// </summary>
	public Module FindModule(ShipModuleSB shipModule)
	{
		Dictionary<string, Module> target = GetTargetModuleList ();
		string ID = GetID (shipModule);
		
		if (target.ContainsKey (ID))
		{
			return target[ID];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Resets the tracker to the starting state
	/// </summary>
	public void Reset()
	{
		Dictionary<string, Module> target = GetTargetModuleList ();
		
		foreach (Module module in target.Values)
		{
			module.Reset ();
		}
	}
	
	/// <summary>
	/// Resets the tracker, and subtracts the modules used in the given
	/// ship from the available modules. Useful when loading the AI ships.
	/// </summary>
	public void Reset(ShipBlueprint shipBlueprint)
	{
		// Counters are reset before the affordability check, so a throw below still leaves the
		// pool reset.
		Reset ();

		if (Mode != ShipParts.Unlimited)
		{
			Dictionary<string, int> usedModules = new Dictionary<string, int> ();
			CountModuleUsage(shipBlueprint, usedModules);
			
			if(!CanAffordCheck(usedModules))
			{
				throw new ArgumentException ("Can't afford the specified ship");
			}
			
			Dictionary<string, Module> target = GetTargetModuleList ();
			
			foreach (KeyValuePair<string, int> module in usedModules)
			{
				// Example: total 3 and the blueprint uses 2 gives current 1. DiscardChanges then
				// copies that into expected, so both counters read 1.
				target[module.Key].CurrentAvailable -= module.Value;
			}
	
			DiscardChanges();
		}
	}

	/// <summary>
	/// Clears the tracker, not for use in the ship builder because default
	/// submarine modules will be lost
	/// </summary>
	public void Clear()
	{
		// Only the profile pool is emptied; the custom and unlimited pools are untouched.
		foreach (Module module in profileModules.Values)
		{
			module.ShipModule.DestroySelf();
		}
		
		profileModules.Clear();
	}
	
	/// <summary>
	/// Gets the ID of the module, having the same ID means they are of the same
	/// type, so uses the same availability counter
	/// </summary>
	public static string GetID(ShipModuleSB module)
	{
		if (module == null)
		{
			throw new ArgumentNullException ("module");
		}
		
		// Example: theme "Standard" and name "90cabin2WW" give "Standard:90cabin2WW".
		// CountModuleUsage builds the same format inline, so both must change together.
		return module.Blueprint.Theme + ":" + module.Blueprint.Name;
	}

	/// <summary>
	/// Gets the total that will be available when the changes are applied (not yet available!)
	/// </summary>
	public int GetTotalModuleCount(ShipModuleSB module)
	{
		Module tracker = FindModule (module);
		
		if (tracker == null)
		{
			return 0;
		}
		else
		{
			return tracker.TotalAvailable;
		}
	}

	/// <summary>
	/// Gets the expected count of a module in the tracker, this is used to show
	/// availability in the UI. The expected count isn't immediately applied.
	/// </summary>
	public int GetExpectedCount(ShipModuleSB module)
	{
		// In Unlimited mode this always reports 1, so the UI shows every module as available.
		if (Mode == ShipParts.Unlimited)
		{
			return 1;
		}
		
		Module tracker = FindModule (module);
		
		if (tracker == null)
		{
			throw new ArgumentException ("Module '" + module.Blueprint.Name + "' not present in tracker.");
		}
		
		return tracker.ExpectedAvailable;
	}

	/// <summary>
	/// Gets an ordered list of all the modules in the tracker
	/// </summary>
	public List<Module> GetModuleList()
	{
		Dictionary<string, Module> target = GetTargetModuleList ();
		
		List<Module> moduleArray = new List<Module> (target.Values);
		// List.Sort is not stable, so modules with equal GUISortOrder may come back in any order.
		moduleArray.Sort (ByGUIOrder);
		
		return moduleArray;
	}
	
	private int ByGUIOrder(Module a, Module b)
	{
		return a.ShipModule.GUISortOrder.CompareTo (b.ShipModule.GUISortOrder);
	}
	
	/// <summary>
	/// Changes the expected availability of a module by a supplied delta
	/// </summary>
	public int ChangeExpectedAvailable(ShipModuleSB module, int amountToChange)
	{
		// In unlimited mode all the modules use the same availability counter
		if (Mode == ShipParts.Unlimited)
		{
			// int.MaxValue is returned as a marker, and no counter is touched.
			return int.MaxValue;
		}
		else
		{
			return ChangeExpectedAvailable (GetID (module), amountToChange);
		}
	}
	
	/// <summary>
	/// Changes the expected availability of a module by a delta, referencing
	/// the module via its ID.
	/// </summary>
	public int ChangeExpectedAvailable(string modueID, int amountToChange)
	{
		// In unlimited mode all the modules use the same availability counter
		if (Mode == ShipParts.Unlimited)
		{
			return int.MaxValue;
		}
		else
		{
			Dictionary<string, Module> target = GetTargetModuleList ();
			// The indexer throws when the ID is not in the current pool. The expected value may go
			// negative; CanAffordExpected detects that.
			Module home = target[modueID];
			
			return home.ExpectedAvailable += amountToChange;
		}
	}
	
	/// <summary>
	/// Changes the current availability of a module by the supplied delta. The changes
	/// are discarded (useful when counting usage of an AI ship)
	/// </summary>
	public void ChangeCurrentAvailable(ShipModuleCollection modules, bool addModulesToPool)
	{
		if (Mode != ShipParts.Unlimited)
		{
			Dictionary<string, Module> target = GetTargetModuleList ();
			
			foreach (ShipModuleCollection.Node module in modules)
			{
				if (addModulesToPool)
				{
					// Each node moves the counter by exactly one.
					target[GetID (module.Module)].CurrentAvailable += 1;
				}
				else
				{
					target[GetID (module.Module)].CurrentAvailable -= 1;
				}
			}
			
			// Copies current into expected, so any pending expected changes are lost.
			DiscardChanges();
		}
	}
	
	/// <summary>
	/// Are there enough modules to satisfy the current expected availability.
	/// </summary>
	public bool CanAffordExpected()
	{
		if (Mode == ShipParts.Unlimited)
		{
			return true;
		}
		else
		{
			Dictionary<string, Module> target = GetTargetModuleList ();
			
			foreach (Module module in target.Values)
			{
				// Zero is still affordable; only a negative value means more are placed than
				// exist.
				if (module.ExpectedAvailable < 0)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Can the tracker afford a ship blueprint? Used when loading AI ship modules from
	/// blueprints
	/// </summary>
	public bool CanAfford(ShipBlueprint shipBlueprint)
	{
		if (Mode == ShipParts.Unlimited)
		{
			return true;
		}
		else
		{
			Dictionary<string, int> usedModules = new Dictionary<string, int> ();
			CountModuleUsage (shipBlueprint, usedModules);
			
			return CanAffordCheck(usedModules);
		}
	}
	
	/// <summary>
	/// Can the tracker afford a ship module collection? Used when loading AI ship modules from
	/// collections
	/// </summary>
	public bool CanAfford(ShipModuleCollection collection)
	{
		if (Mode == ShipParts.Unlimited)
		{
			return true;
		}
		else
		{
			Dictionary<string, int> usedModules = new Dictionary<string, int> ();
			
			foreach (ShipModuleCollection.Node module in collection)
			{
				string ID = GetID (module.Module);
				
				if (usedModules.ContainsKey (ID))
				{
					usedModules[ID]++;
				}
				else
				{
					usedModules.Add (ID, 1);
				}
			}
			
			return CanAffordCheck(usedModules);
		}
	}
	
	private bool CanAffordCheck(Dictionary<string, int> usedModules)
	{
		Dictionary<string, Module> target = GetTargetModuleList ();
		
		foreach (KeyValuePair<string, int> module in usedModules)
		{
			// A type missing from the current pool makes the ship unaffordable.
			if (!target.ContainsKey (module.Key))
			{
				return false;
			}
			
			// Usage is compared with TotalAvailable, not CurrentAvailable.
			if (module.Value > target[module.Key].TotalAvailable)
			{
				return false;
			}
		}
		
		return true;
	}
	
	static void CountModuleUsage(ShipBlueprint shipBlueprint, Dictionary<string, int> usedModules)
	{
		foreach (ShipBlueprint.ModuleBlueprint module in shipBlueprint)
		{
			// The root module is never counted against availability.
			if (module.IsRoot)
			{
				continue;
			}
			
			// Must match the ID format in GetID, or lookups in the pools miss.
			string ID = module.Blueprint.Theme + ":" + module.Blueprint.Name;
			
			if (usedModules.ContainsKey (ID))
			{
				usedModules[ID]++;
			}
			else
			{
				usedModules.Add (ID, 1);
			}
		}
	}
	
	/// <summary>
	/// Apply the changes made to the modules availability.
	/// </summary>
	public void ApplyChanges()
	{
		if (Mode != ShipParts.Unlimited)
		{
			Dictionary<string, Module> target = GetTargetModuleList ();
			
			foreach (Module module in target.Values)
			{
				module.Apply();
			}
		}
	}
	
	/// <summary>
	/// Discards the changes made to the modules availability.
	/// </summary>
	public void DiscardChanges()
	{
		if (Mode != ShipParts.Unlimited)
		{
			Dictionary<string, Module> target = GetTargetModuleList ();
			
			foreach (Module module in target.Values)
			{
				module.Discard();
			}
		}
	}
	
	#endregion

	#region Private
	
	void HideModules()
	{
		bool showUnlocked = Mode == ShipParts.Unlocked;
		bool showCustom = Mode == ShipParts.Custom;
		bool showUnlimited = Mode == ShipParts.Unlimited;
		
		HideModules(profileModules, showUnlocked);
		HideModules(customModules, showCustom);
		HideModules(unlimitedModulesList, showUnlimited);
	}
	
	void HideModules(Dictionary<string, Module> modules, bool show)
	{
		foreach (Module module in modules.Values)
		{
			// Toggles the whole child hierarchy of the module.
			module.ShipModule.gameObject.SetActiveRecursively(show);
			
			if (show)
			{
				// Assigns Rotation to itself so its setter runs again once the object is active.
				module.ShipModule.Rotation = module.ShipModule.Rotation;
			}
		}
	}
	
	/// <summary>
	/// Gets the target module list depending on the mode
	/// </summary>
	Dictionary<string, Module> GetTargetModuleList()
	{
		switch (Mode)
		{
		case ShipParts.Unlimited:
			return unlimitedModulesList;
			
		case ShipParts.Unlocked:
			return profileModules;
			
		case ShipParts.Custom:
			return customModules;
			
		default:
			// Any Mode outside the three handled values throws here, and every mode-dependent
			// method goes through this switch.
			throw new Exception ("Invalid enum value");
		}
	}
	
	#endregion

	#region Nested

	/// <summary>
	/// Represents a module and its reference to availability counter,
	/// the counter isn't reference(duh) so you can use the tracker to reset
	/// the module count without messing the counter up.
	/// </summary>
	public class Module
	{
		private int totalAvailable;
		private int currentAvailable;
		
		private ShipModuleSB shipModule;
		/// <summary>
		/// Public field, changed directly through ChangeExpectedAvailable.
		/// </summary>
		public int ExpectedAvailable;

		public Module(int totalAvailable, ShipModuleSB module)
		{
			this.totalAvailable = totalAvailable;
			CurrentAvailable = TotalAvailable;
			ExpectedAvailable = TotalAvailable;

			shipModule = module;
		}

		/// <summary>
		/// The total number this module counts for before any changes are made
		/// </summary>
		public int TotalAvailable
		{
			get { return totalAvailable; }
		}

		public int CurrentAvailable
		{
			get { return currentAvailable; }
			set { currentAvailable = value; }
		}

		/// <summary>
		/// The original module instance in the tracker, use this to check for
		/// module ID or as a reference when cloning
		/// </summary>
		public ShipModuleSB ShipModule
		{
			get { return shipModule; }
		}

		/// <summary>
		/// Resets the both counter to total amount
		/// </summary>
		public void Reset()
		{
			CurrentAvailable = TotalAvailable;
			ExpectedAvailable = TotalAvailable;
		}

		/// <summary>
		/// Applies the change to the counters
		/// </summary>
		public void Apply()
		{
			CurrentAvailable = ExpectedAvailable;
		}

		public void Discard()
		{
			ExpectedAvailable = CurrentAvailable;
		}
	}
	
	#endregion
}

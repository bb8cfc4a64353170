using System;
using UnityEngine;

/// <summary>
/// Represents a blueprint for a ship module, this blueprint knows enough to 
/// completely recreate the module. A chunk of such blueprints (module
/// collection) forms a AI ship, which the player can load and modify.
/// 
/// ModuleEquals method checks if the two modules are of the same type(same ID).
/// Equals method checks if the two module instances are 100% identical and
/// can thus be swapped without problems.
/// </summary>
public class ShipModuleBlueprint : IEquatable<ShipModuleBlueprint>
{
	#region Fields

	/// <summary>
	/// Resource paths are "ShipModules/" + Theme + "/" + prefix + Name, for example
	/// "ShipModules/Standard/Shipbuilder/90cabin2WW".
	/// </summary>
	private const string InGamePrefix = "InGame/";
	private const string ShipBuilderPrefix = "Shipbuilder/";
	
	private string theme;
	private string name;
	
	private KeyBinding keyBinding;
	
	public Rotation45 Rotation;

	#endregion

	#region Constructors

	public ShipModuleBlueprint (string theme, string name) :
		this (theme, name, KeyBinding.None, Rotation45._0)
	{ }

	public ShipModuleBlueprint (string theme, string name, Rotation45 rotation) :
		this (theme, name, KeyBinding.None, rotation)
	{ }

	public ShipModuleBlueprint (string theme, string name, string oldKeyBinding, Rotation45 rotation)
	{
		this.theme = theme;
		this.name = name;
		Rotation = rotation;

		// Convert the string based keybinding to a KeyBinding class instance
		keyBinding = KeyBinding.ConvertFromOldBinding (oldKeyBinding);
	}

	public ShipModuleBlueprint (string theme, string name, KeyBinding keyBinding, Rotation45 rotation)
	{
		this.theme = theme;
		this.name = name;
		Rotation = rotation;
		
		this.keyBinding = keyBinding;
	}

	#endregion

	#region Properties

	/// <summary>
	/// The theme like 'Standard' or 'Epic'
	/// </summary>
	public string Theme { get { return theme; } }

	/// <summary>
	/// The mesh name and 3D model like '90cabin2WW'
	/// </summary>
	public string Name { get { return name; } }

	/// <summary>
	/// Temporary support for the old binding name, threw an exception
	/// when you try to call it. It will return again if it is needed again.
	/// </summary>
	public string OldKeyBinding
	{
		// Always throws; callers must use KeyBinding instead.
		get { throw new InvalidOperationException ("Can't use the old string based key bindings anymore."); }
	}

	/// <summary>
	/// The custom key binding class instance, used for module selection
	/// </summary>
	public KeyBinding KeyBinding
	{
		get { return keyBinding; }
		set { keyBinding = value; }
	}

	/// <summary>
	/// The name of in game part, this part has the game relevant parameters like publicity
	/// </summary>
	public string InGameName
	{
		get { return Theme + "/" + InGamePrefix + Name; }
	}

	/// <summary>
	/// The name of the ship builder module. The module is physics free, meaning it doesn't
	/// influence the ship stats in any kind of way, also the module also has no publicity
	/// which allows it to exist when the ship is private.
	/// </summary>
	public string ShipBuilderName
	{
		get { return Theme + "/" + ShipBuilderPrefix + Name;	}
	}

	#endregion

	#region Public

	/// <summary>
	/// Creates a copy of the instance, useful when you don't want to create a reference.
	/// </summary>
	public ShipModuleBlueprint Clone()
	{
		// The key binding is cloned too, and Rotation is a value type, so the copy shares only the
		// theme and name strings.
		return new ShipModuleBlueprint(theme, name, keyBinding.Clone(), Rotation);
	}

	/// <summary>
	/// Gets the visual rotation angle, needed for is45 wich defines a 45 degreee rotation
	/// amount that isn't visible.
	/// </summary>
	public static Quaternion GetVisualRotation(Rotation45 rotation)
	{
		bool is45 = (rotation & Rotation45._45) == Rotation45._45;

		if (is45)
		{
			// Same mapping as ShipModule.SetRotation; both must stay in step.
			return Quaternion.Euler (0, 0, ((((int)rotation / 2) + 1) * 90));
		}
		else
		{
			return Quaternion.Euler (0, 0, ((int)rotation / 2) * 90);
		}
	}

	/// <summary>
	/// Clamps the rotation enum so its always between 0 and 7 while preserving
	/// the clockwise/ counter clockwisenes
	/// </summary>
	public static Rotation45 Clamp(Rotation45 rotation)
	{
		// Wraps in steps of 8; -3 becomes 5 and 10 becomes 2.
		while ((int)rotation < 0)
		{
			rotation = (Rotation45)((int)rotation + 8);
		}

		while ((int)rotation >= 8)
		{
			rotation = (Rotation45)((int)rotation - 8);
		}

		return rotation;
	}
	
	/// <summary>
	/// Determines the type of module that is being used, this is used to determine which requirements to use
	/// </summary>
	/// <returns>
	/// The <see cref="ShipPart"/> value of the fixed module.
	/// </returns>
	public ShipPart GetShipPartType()
	{
		// The checks are case-sensitive and run in order, so a name containing both "Cabin" and
		// "Module" counts as a Cabin. A name matching none of them throws.
		if (name.Contains ("Cabin"))
		{
			return ShipPart.Cabin;
		}
		else if (name.Contains ("Module"))
		{
			return ShipPart.Module;
		}
		else if (name.Contains ("Tool") || name.Contains("Rocket"))
		{
			// We will treat rockets the same as tools since they are
			// expected to behave in the same manner
			return ShipPart.Tool;
		}
		
		throw new System.Exception ("Unknown module type");
	}
	
	/// <summary>
	/// Creates a ship builder module based on the blueprint.
	/// </summary>
	public ShipModuleSB CreateShipBuilderModule()
	{
		return CreateShipBuilderModule (null);
	}
	
	/// <summary>
	/// Creates a ship builder module based on the blueprint, defines a parent.
	/// </summary>
	public ShipModuleSB CreateShipBuilderModule(Transform parent)
	{
		// Get the prefab
		string filePath = "ShipModules/" + ShipBuilderName;
		// Resources.Load returns null for a missing path, and the instantiate or cast below then
		// fails.
		UnityEngine.Object templateModule = Resources.Load(filePath);
		
		// Create a instance
		GameObject newModuleObject = UnityEngine.Object.Instantiate(templateModule, Vector3.zero, Quaternion.identity) as GameObject;
		// The prefab root must carry ShipModuleSB; otherwise newModule is null and the next line
		// throws.
		ShipModuleSB newModule = newModuleObject.GetComponent(typeof(ShipModuleSB)) as ShipModuleSB;
		
		// Copy the blueprint, create a clone so the newModule isn't a reference (when used for tracking purposes)
		newModule.Blueprint = Clone();
		
		// Attach it to the parent
		if (parent != null)
		{
			newModule.transform.parent = parent;
		}
		
		// Rotate it if needed (has to be after parent assignment to inherit on parents rotation)
		newModule.Rotation = Rotation;
		
		return newModule;
	}
	
	/// <summary>
	/// Creates a ship builder cabin based on the blueprint.
	/// </summary>
	public ShipCabin CreateShipBuilderCabin()
	{
		return CreateShipBuilderCabin (null);
	}
	
	/// <summary>
	/// Creates a ship builder cabin based on the blueprint, defines a parent.
	/// </summary>
	public ShipCabin CreateShipBuilderCabin(Transform parent)
	{
		// Get the prefab
		string filePath = "ShipModules/" + ShipBuilderName;
		UnityEngine.Object templateModule = Resources.Load(filePath);
		
		// Create a instance
		GameObject newModuleObject = UnityEngine.Object.Instantiate(templateModule, Vector3.zero, Quaternion.identity) as GameObject;
		ShipCabin newCabin = newModuleObject.GetComponent(typeof(ShipCabin)) as ShipCabin;

		if (parent != null)
		{
			newCabin.transform.parent = parent;
		}

		// Copy the blueprint, create a clone so the newModule isn't a reference (when used for tracking purposes)
		newCabin.Blueprint = Clone();
		
		return newCabin;
	}

	/// <summary>
	/// Creates an in game module based on the blueprint.
	/// </summary>
	public ShipModule CreateInGameModule(Transform parent)
	{
		// Get the prefab
		string filePath = "ShipModules/" + InGameName;
		UnityEngine.Object templateModule = Resources.Load(filePath);
		
		// Create a instance
		GameObject newModuleObject = UnityEngine.Object.Instantiate(templateModule, Vector3.zero, Quaternion.identity) as GameObject;
		ShipModule newModule = newModuleObject.GetComponent(typeof(ShipModule)) as ShipModule;

		// Copy the blueprint, create a clone so the newModule isn't a reference (when used for tracking purposes)
		newModule.Blueprint = Clone();
		
		// Attach it to the parent
		newModule.transform.parent = parent;

		// Set the new direction
		newModule.SetKeyBinding(keyBinding);
		newModule.SetRotation(Rotation);
		
		// For 45 degree modules, thats not translated while calling setRotation
		// Compensate for 45 degree models, also see setRotation
		bool is45 = (Rotation & Rotation45._45) == Rotation45._45;
		
		if (is45)
		{
			// The -45 offset undoes the extra 90-degree step SetRotation adds for the _45 flag,
			// leaving a net 45 degrees.
			newModule.OffsetRotation = Quaternion.Euler(0, 0, -45);
		}
		else
		{
			newModule.OffsetRotation = Quaternion.identity;
		}
		
		return newModule;
	}

	#endregion

	#region IEquatable implementation

	/// <summary>
	/// Returns true when both blueprint are of the same type, ignores rotation and
	/// key binding. If you want to check the full blueprint you should use the IEquatable Equals method.
	/// </summary>
	public bool ModuleEquals(ShipModuleBlueprint other)
	{
		// other must not be null.
		return theme == other.theme && name == other.name;
	}
	
	/// <summary>
	/// This is an explicit interface implementation, so it is used only through an
	/// IEquatable&lt;ShipModuleBlueprint&gt; reference. Calling Equals on a ShipModuleBlueprint
	/// variable uses object.Equals instead.
	/// </summary>
	bool IEquatable<ShipModuleBlueprint>.Equals (ShipModuleBlueprint other)
	{
		return theme == other.theme && name == other.name && 
				KeyBinding.BindingEquals(keyBinding, other.keyBinding) && 
				Rotation == other.Rotation;
	}

	#endregion
}

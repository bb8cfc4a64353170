/*
 * In-game module component that stores its blueprint and key binding and turns a Rotation45 value
 * into a Z rotation, keeping only the child model that matches.
 */
using UnityEngine;

[RequireComponent(typeof(Weight))]
public class ShipModule : MonoBehaviour
{
	#region Fields

	public ShipModuleBlueprint Blueprint;
	
	public bool Cabin;
	
	[HideInInspector]
	public Quaternion OffsetRotation;

	protected MeshFilter meshFilter;
	
	private KeyBinding keyBinding;

	private string oldKeyBinding;
	
	public string OldKeyBinding
	{ get { return oldKeyBinding; } }

	public KeyBinding KeyBinding
	{ get { return keyBinding; } }

	#endregion

	#region MonoBehavior

	void Awake()
	{
	}

	#endregion

	#region Public

	public void SetKeyBinding(KeyBinding keyBinding)
	{
		this.keyBinding = keyBinding;
	}

	/// <summary>
	/// Does nothing useful.
	/// </summary>
	public void SetKeyBinding(string keyBinding)
	{
		oldKeyBinding = keyBinding;
	}
	
	/// <summary>
	/// Rotates the module program generatedly (unlike ShipModuleSB which rotates manually)
	/// </summary>
	public void SetRotation(Rotation45 newRotation)
	{
		// Integer halving gives 90-degree steps; with the 45 flag the angle moves up one step, and
		// CreateInGameModule adds a -45 degree OffsetRotation.
		bool is45 = (newRotation & Rotation45._45) == Rotation45._45;
		
		if (is45)
		{
			transform.rotation = Quaternion.Euler(0, 0, ((((int)newRotation / 2) + 1) * 90));
			
			// Non-cabin modules keep only the model for this rotation kind; cabins keep their
			// children.
			if (!Cabin)
			{
				// Disable her 90 degrees model
				Transform oldModel = transform.FindChild("Model");
				Destroy (oldModel.gameObject);
			}
		}
		else
		{
			transform.rotation = Quaternion.Euler(0, 0, ((int)newRotation / 2) * 90);
			
			if (!Cabin)
			{
				// Disable his 45 degrees model
				Transform oldModel = transform.FindChild("Model45");
				Destroy (oldModel.gameObject);
			}
		}
	}
	
	#endregion
}

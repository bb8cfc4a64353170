using UnityEngine;

/// <summary>
/// This component acts like a container for multiple cabin parts.
/// </summary>
[ExecuteInEditMode]
public class ShipCabin : MonoBehaviour
{
	#region Fields

	public ShipModuleBlueprint Blueprint;

	[HideInInspector]
	public ShipCabinPart[] CabinParts;

	public bool AddCabinPart;
	
	public bool DisableMarkers;

	#endregion

	#region MonoBehavior

	void Awake()
	{
		// Only begins init at runtime
		if (!Application.isPlaying)
		{
			// Because of ExecuteInEditMode, Awake also runs in the editor. Returning here keeps
			// the editor from spawning ShipModule children.
			return;
		}

		Component[] cabinParts = GetComponentsInChildren (typeof(ShipCabinPart));
		CabinParts = new ShipCabinPart[cabinParts.Length];
		cabinParts.CopyTo (CabinParts, 0);

		// Loop trough the individual cabin parts
		for (int i = 0; i < CabinParts.Length; i++)
		{
			// Setup a copy of the shipmodule component to referece later
			GameObject shipModuleObj = new GameObject ("ShipModule" + i);
			shipModuleObj.transform.parent = transform;

			// Each cabin part gets its own ShipModuleSB, named ShipModule0, ShipModule1 and so on,
			// under the cabin. The part keeps the reference in Module.
			ShipModuleSB shipModule = shipModuleObj.AddComponent (typeof (ShipModuleSB)) as ShipModuleSB;
			
			shipModule.Cabin = this;
			shipModule.SnapDirections = CabinParts[i].SnapDirections;
			shipModule.ExtraConnectionsSlots = CabinParts[i].ExtraConnectionsSlots;

			CabinParts[i].Module = shipModule;
		}
	}

	void Update()
	{
		// This are only editor scripts
		if (!Application.isPlaying)
		{
			EditorUpdate ();
		}
	}

	void EditorUpdate()
	{
		if (AddCabinPart)
		{
			// Create new
			GameObject cabinPart = new GameObject ("CabinPart");
			cabinPart.AddComponent (typeof (ShipCabinPart));
			cabinPart.transform.parent = transform;

			cabinPart.transform.localPosition = Vector3.zero;

			// Clearing the flag makes the inspector toggle behave like a button that adds one
			// part.
			AddCabinPart = false;
		}
	}

    #endregion
}

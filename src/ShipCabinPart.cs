/*
 * Edit-mode helper for one part of a ShipCabin: each editor Update checks its array sizes, fills
 * connection slots if asked, shows or clears snap markers according to the parent's DisableMarkers
 * flag and places itself at twice its Offset; at runtime ShipCabin assigns Module.
 */
using UnityEngine;

/// <summary>
/// This component acts as a single cabin part when used with the ShipCabin.cs class
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Ship builder/Cabin Part")]
public class ShipCabinPart : MonoBehaviour
{
	#region Fields
	
	public SnapDirection[] SnapDirections;
	public SlotPosition[] ExtraConnectionsSlots;

	public bool FillAllConnectionSlots;
	public UnityPoint Offset;

	[HideInInspector]
	public ShipModuleSB Module;

	private SnapDirection[] oldSnapDirections;
	private SlotPosition[] oldExtraConnectionsSlots;
	
	private GameObject[] markers;
	private ShipCabin cabinParent;
	/// <summary>
	/// Starts true so the first CreateMarkers call always builds markers.
	/// </summary>
	private bool clearedAllMarkers = true;
	
	/// <summary>
	/// Static, so the marker prefab is loaded once and shared by every cabin part.
	/// </summary>
	static private Object snapMarkerAsset;

	#endregion
	
	#region MonoBehavior
	
	void Update()
	{
		// These are only editor scripts
		if (!Application.isPlaying)
		{
			EditorUpdate();
		}
	}
	
	void EditorUpdate()
	{
		// Do some sanity checks
		if (SnapDirections.Length > CellSnapPoint.MaxSnapDirections)
		{
			Debug.LogError("Max " + CellSnapPoint.MaxSnapDirections + " snap points are supported");
		}

		if (ExtraConnectionsSlots.Length > CellConnectionSlot.MaxConnectionSlots)
		{
			Debug.LogError("Max " + CellConnectionSlot.MaxConnectionSlots + " extra connections slots are supported");
		}

		if (snapMarkerAsset == null)
		{
			snapMarkerAsset = Resources.Load("ShipModules/EditorMode/SnapMarker");
		}
		
		if (markers == null)
		{
			markers = new GameObject[CellSnapPoint.MaxSnapDirections];
		}

		if (cabinParent == null)
		{
			cabinParent = (ShipCabin)transform.parent.GetComponent (typeof (ShipCabin));
		}

		if (FillAllConnectionSlots)
		{
			if (ExtraConnectionsSlots.Length != CellConnectionSlot.MaxConnectionSlots)
			{
				ExtraConnectionsSlots = new SlotPosition[CellConnectionSlot.MaxConnectionSlots];
			}

			for(int i = 0; i < ExtraConnectionsSlots.Length; i++)
			{
				// Slot i gets enum value i, so the array covers each SlotPosition from 0 to
				// MaxConnectionSlots - 1.
				ExtraConnectionsSlots[i] = (SlotPosition)i;
			}
		}
		
		if (cabinParent.DisableMarkers)
		{
			ClearMarkers();
			// Marking markers as cleared makes the next CreateMarkers rebuild them even if the
			// directions did not change.
			clearedAllMarkers = true;
		}
		else
		{
			CreateMarkers();
			clearedAllMarkers = false;
		}

		// Do some position tweaking
		Vector3 newPosition = transform.parent.position;
		
		// All three components are overwritten, so the parent's position has no effect; Offset (1,
		// -1) gives local position (2, -2, 0).
		newPosition.x = Offset.x * 2;
		newPosition.y = Offset.y * 2;
		newPosition.z = 0;
		
		transform.localPosition = newPosition;
	}

	#endregion
	
	#region Private

	private void CreateMarkers()
	{
		// Rebuilds when markers were cleared, the array length changed, or any direction differs.
		bool recreateMarkers = clearedAllMarkers;
		
		if (oldSnapDirections != null && oldSnapDirections.Length == SnapDirections.Length)
		{
			for (int i = 0; i < SnapDirections.Length; i++)
			{
				if (oldSnapDirections[i] != SnapDirections[i])
				{
					recreateMarkers = true;
				}
			}
		}
		else
		{
			recreateMarkers = true;
		}
		
		if (recreateMarkers)
		{
			ClearMarkers();
			markers = new GameObject[CellSnapPoint.MaxSnapDirections];

			foreach (SnapDirection direction in SnapDirections)
			{
				GameObject marker = Instantiate(snapMarkerAsset) as GameObject;
				marker.transform.rotation = GetMarkerRotation(direction);
				marker.transform.parent = transform;
				marker.transform.localPosition = Vector3.zero;
				
				// Indexed by direction value, which is why the array is sized to
				// MaxSnapDirections.
				markers[(int)direction] = marker;
			}

			oldSnapDirections = new SnapDirection[SnapDirections.Length];
			SnapDirections.CopyTo(oldSnapDirections, 0);
		}

		if (oldExtraConnectionsSlots != ExtraConnectionsSlots)
		{
			oldExtraConnectionsSlots = new SlotPosition[ExtraConnectionsSlots.Length];
			ExtraConnectionsSlots.CopyTo(oldExtraConnectionsSlots, 0);
		}
	}

	private Quaternion GetMarkerRotation(SnapDirection direction)
	{
		// Each direction step is 45 degrees about Z, e.g. direction value 3 gives 135 degrees.
		return Quaternion.Euler (0, 0, (45 * (int)direction));
	}

	private void ClearMarkers()
	{
		// Finds markers by their SnapMarker component; DestroyImmediate is used because this runs
		// in edit mode, where Destroy is not allowed.
		Component[] oldMarkers = GetComponentsInChildren(typeof(SnapMarker));
		
		foreach (Component marker in oldMarkers)
		{
			DestroyImmediate(marker.gameObject);
		}
	}

	#endregion
}

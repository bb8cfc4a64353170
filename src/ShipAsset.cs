using UnityEngine;

/// <summary>
/// Asset holding a ship blueprint in the ship file format (a version int followed by
/// one blueprint), like the default ship and the tutorial and VR mission ships.
/// </summary>
public class ShipAsset : ScriptableObject
{
	public byte[] ShipData;
}

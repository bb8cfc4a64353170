/*
 * Callback type that receives a ship blueprint once it has been loaded.
 */
using UnityEngine;

public delegate void ShipLoaded(ShipBlueprint loadedShipBlueprint);

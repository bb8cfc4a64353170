/*
 * A component type with no fields or behavior.
 */
using UnityEngine;

public class ShipAndCamera : MonoBehaviour {
}

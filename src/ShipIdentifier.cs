using UnityEngine;

/// <summary>
/// Marks the root of an assembled ship: the blueprint it was built from, the camera that follows it
/// and how far it was lifted so that its lowest part rests on the spawn point.
/// </summary>
public class ShipIdentifier : MonoBehaviour
{
	public ShipBlueprint Blueprint;
	public SmoothCameraFollow FollowingCamera;
	public float OffsetY;
}

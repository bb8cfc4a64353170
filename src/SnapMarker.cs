using UnityEngine;

/// <summary>
/// A small class that just acts as a physical marker of where parts are
/// supposed to connect to.
/// </summary>
[AddComponentMenu ("Tags/Snap Marker")]
public class SnapMarker : MonoBehaviour {

}

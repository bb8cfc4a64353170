using UnityEngine;

/// Marks an object that blocks the wind of a wind area.
[AddComponentMenu("Gameplay/Wind Blocker")]
public class WindBlocker : MonoBehaviour
{
}

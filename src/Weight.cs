using UnityEngine;

/// <summary>
/// The weight of an in-game ship module: its share of the mass of the assembled ship.
/// </summary>
public class Weight : MonoBehaviour
{
	public float Mass = 1f;
}

/*
 * Holds no state, and its constructor does nothing.
 */
using UnityEngine;

public class PlaceController
{
	public PlaceController()
	{
	}
}

using UnityEngine;

/// <summary>
/// Shows the screen text gText while the ship is inside the trigger: enter shows it on entering, exit hides it on leaving.
/// </summary>
[AddComponentMenu("Triggers/Show Large Text")]
public class Trigger_ShowLargeText : MonoBehaviour
{
	public GUIText				gText;							/// The text that is shown.
	public bool					enter = true;					/// Show the text when the ship enters.
	public bool					exit = true;					/// Hide the text when the ship leaves.

	private void OnTriggerEnter (Collider other)
	{
		if (enter && IsShip(other))
		{
			gText.enabled = true;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (exit && IsShip(other))
		{
			gText.enabled = false;
		}
	}

	private bool IsShip (Collider other)
	{
		return other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null;
	}
}

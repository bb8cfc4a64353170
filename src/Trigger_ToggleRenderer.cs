using UnityEngine;

/// <summary>
/// Shows the renderers of targetObjects (and their children) when the ship enters the trigger and hides them when
/// it leaves.
/// </summary>
[AddComponentMenu("Triggers/Toggle Renderer")]
public class Trigger_ToggleRenderer : MonoBehaviour
{
	public GameObject[]			targetObjects = new GameObject[0];	/// The objects that are shown and hidden.
	public bool					activateOnEnter = true;			/// Show them when the ship enters.
	public bool					deactvateOnExit = true;			/// Hide them when the ship leaves.

	private void OnTriggerEnter (Collider other)
	{
		if (activateOnEnter && IsShip(other))
		{
			SetRenderers(true);
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (deactvateOnExit && IsShip(other))
		{
			SetRenderers(false);
		}
	}

	private void SetRenderers (bool visible)
	{
		foreach (GameObject target in targetObjects)
		{
			foreach (Component c in target.GetComponentsInChildren(typeof(Renderer)))
			{
				((Renderer)c).enabled = visible;
			}
		}
	}

	private bool IsShip (Collider other)
	{
		return other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null;
	}
}

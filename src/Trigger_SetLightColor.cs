using UnityEngine;

/// <summary>
/// Gives targetLight the colour lightColor when triggerObject (or the ship, with triggerByShip) enters the trigger
/// and its own colour (originalColor) back when it leaves.
/// </summary>
[AddComponentMenu("Triggers/Set Light Color")]
public class Trigger_SetLightColor : MonoBehaviour
{
	public GameObject			triggerObject;					/// The object that changes the light.
	public Light				targetLight;					/// The light that is changed.
	public bool					triggerByShip;					/// The ship changes the light instead of triggerObject.
	public bool					activateOnEnter = true;			/// Set lightColor when the trigger is entered.
	public bool					deactvateOnExit = true;			/// Set originalColor back when the trigger is left.
	public Color				lightColor = Color.white;		/// The colour while inside.

	internal Color				originalColor;					/// The light's own colour.

	private void Start ()
	{
		originalColor = targetLight.color;
	}

	private void OnTriggerEnter (Collider other)
	{
		if (activateOnEnter && IsTrigger(other))
		{
			targetLight.color = lightColor;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (deactvateOnExit && IsTrigger(other))
		{
			targetLight.color = originalColor;
		}
	}

	private bool IsTrigger (Collider other)
	{
		if (triggerByShip)
		{
			return other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null;
		}
		return other.gameObject == triggerObject || (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject);
	}
}

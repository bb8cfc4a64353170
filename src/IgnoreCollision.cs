using UnityEngine;

/// <summary>
/// Makes this object's colliders (and its children's) ignore the colliders in ignoreColliders.
/// Reconnect() sets the ignores again after a reset: they are lost when a collider is deactivated, and a reset may
/// have deactivated and reactivated it.
/// </summary>
[AddComponentMenu("Physics/Ignore Collision")]
public class IgnoreCollision : MonoBehaviour
{
	public Collider[]			ignoreColliders = new Collider[0];	/// The colliders this object does not collide with.

	private void Start ()
	{
		Reconnect();
	}

	/// Sets the ignores.
	public void Reconnect ()
	{
		foreach (Component mine in GetComponentsInChildren(typeof(Collider)))
		{
			foreach (Collider other in ignoreColliders)
			{
				if (other != null)
				{
					Physics.IgnoreCollision((Collider)mine, other);
				}
			}
		}
	}
}

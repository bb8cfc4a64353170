using UnityEngine;

/// <summary>
/// Passes the trigger messages of one collider of a compound object up to the object's root as OnChildTriggerEnter,
/// OnChildTriggerExit and OnChildTriggerStay, so the root (e.g. a Snapper) hears about all its parts' contacts.
/// </summary>
[AddComponentMenu("Physics/Composite Collider")]
public class CompositeCollider : MonoBehaviour
{
	internal Transform			root;							/// Where the messages go.
	internal bool				sendEnter;						/// Pass OnTriggerEnter on.
	internal bool				sendExit;						/// Pass OnTriggerExit on.
	internal bool				sendStay;						/// Pass OnTriggerStay on.

	/// Puts a CompositeCollider sending to root on every collider below root, and with includeRoot on root's own.
	public static void AddCompositeColliderChildren (Transform root, bool sendEnter, bool sendExit, bool sendStay, bool includeRoot)
	{
		foreach (Component c in root.GetComponentsInChildren(typeof(Collider), true))
		{
			if (c.transform == root && !includeRoot)
			{
				continue;
			}
			CompositeCollider composite = c.GetComponent(typeof(CompositeCollider)) as CompositeCollider;
			if (composite == null)
			{
				composite = c.gameObject.AddComponent(typeof(CompositeCollider)) as CompositeCollider;
			}
			composite.root = root;
			composite.sendEnter = sendEnter;
			composite.sendExit = sendExit;
			composite.sendStay = sendStay;
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		if (sendEnter)
		{
			root.SendMessage("OnChildTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (sendExit)
		{
			root.SendMessage("OnChildTriggerExit", other, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnTriggerStay (Collider other)
	{
		if (sendStay)
		{
			root.SendMessage("OnChildTriggerStay", other, SendMessageOptions.DontRequireReceiver);
		}
	}
}

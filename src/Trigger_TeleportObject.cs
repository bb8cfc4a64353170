using UnityEngine;

/// <summary>
/// Teleports any of Objects that enters the trigger, to Destination1 and Destination2 by turns (mCycle). The 2D lock
/// (the ConfigurableJoint that holds the body on its plane) is let go for the move and, with Lock2D, set again.
/// </summary>
[AddComponentMenu("Triggers/Teleport Object")]
public class Trigger_TeleportObject : MonoBehaviour
{
	public Rigidbody[]			Objects = new Rigidbody[0];		/// The bodies that are teleported.
	public Vector3				Destination1;					/// The first destination.
	public Vector3				Destination2;					/// The second destination.
	public bool					Lock2D;							/// Lock the body to 2D again after the move.

	internal int				mCycle;							/// How many teleports so far: even goes to Destination1, odd to Destination2.

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody == null || System.Array.IndexOf(Objects, other.attachedRigidbody) < 0)
		{
			return;
		}
		Rigidbody body = other.attachedRigidbody;
		ConfigurableJoint joint = body.GetComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;

		if (joint != null)
		{
			SetLock(joint, ConfigurableJointMotion.Free);
		}
		body.position = mCycle % 2 == 0 ? Destination1 : Destination2;
		mCycle++;
		if (joint != null && Lock2D)
		{
			SetLock(joint, ConfigurableJointMotion.Locked);
		}
	}

	private void SetLock (ConfigurableJoint joint, ConfigurableJointMotion motion)
	{
		joint.zMotion = motion;
		joint.angularXMotion = motion;
		joint.angularYMotion = motion;
	}
}

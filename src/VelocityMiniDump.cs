/// <summary>
/// Copies the attached rigidbody's linear and angular velocity into public fields each FixedUpdate;
/// Get fetches this component from a given component's GameObject.
/// </summary>
public class VelocityMiniDump : UnityEngine.MonoBehaviour {
	
	public UnityEngine.Vector3 linearVelocity, angularVelocity;
	
	public VelocityMiniDump () {}
	
	void FixedUpdate () {
		linearVelocity = rigidbody.velocity;
		angularVelocity = rigidbody.angularVelocity;
	}
	
	public static VelocityMiniDump Get (UnityEngine.Component c) {
		return (VelocityMiniDump) c.GetComponent(typeof(VelocityMiniDump));
	}
}

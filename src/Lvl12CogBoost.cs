/*
 * Once the snap areas found under CogPin1 and CogPin2 both hold a snapper, this sets its constant
 * force to force along y on every frame.
 */
using UnityEngine;

[AddComponentMenu("Level-Specific/Level 12 - Cog Boost")]
public class Lvl12CogBoost : MonoBehaviour {
	
	private SnapArea snap1;
	private SnapArea snap2;
	
	/// <summary>
	/// The default of -500 points the push down the y-axis.
	/// </summary>
	public float force = -500;
	
	// Use this for initialization
	void Start () {
		snap1 = (SnapArea)GameObject.Find("CogPin1").GetComponentInChildren(typeof(SnapArea));
		snap2 = (SnapArea)GameObject.Find("CogPin2").GetComponentInChildren(typeof(SnapArea));
	}
	
	// Update is called once per frame
	void Update () {
		if (snap1.snapper != null && snap2.snapper != null)
		{
			constantForce.force = new Vector3(0,force,0);
		}
	}
}

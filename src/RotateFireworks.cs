using UnityEngine;

public class RotateFireworks : MonoBehaviour {
	float randomTal;
	// Use this for initialization
	void Start () {
		// The int overload excludes the maximum, so the angle is a whole number from -45 to 44.
		randomTal = Random.Range(-45, 45);
		this.transform.Rotate(0, 0, randomTal);
	}
	
	// Update is called once per frame
	void Update () {
	}
}

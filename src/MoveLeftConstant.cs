/*
 * Moves the object left at Speed units per second and jumps it back to startX once x reaches endX,
 * giving an endless loop; a black debug line shows the path.
 */
using UnityEngine;

public class MoveLeftConstant : MonoBehaviour {

	public float Speed;
	public float startX;
	public float endX;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position += Vector3.left * Time.deltaTime * Speed;

		// startX has to lie to the right of endX, otherwise the object is reset every frame.
		if (this.transform.position.x <= endX)
			this.transform.position = new Vector3(startX, this.transform.position.y, this.transform.position.z);

		Debug.DrawLine(new Vector3(startX, this.transform.position.y, this.transform.position.z), new Vector3(endX, this.transform.position.y, this.transform.position.z), Color.black);
	}
	

}

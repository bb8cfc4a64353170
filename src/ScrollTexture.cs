/*
 * Scrolls the main texture of this renderer's material at a constant speed on each axis.
 */
using UnityEngine;

public class ScrollTexture: MonoBehaviour {

	public float scrollSpeedX = 2.0f;
	public float scrollSpeedY = 2.0f;
	float scrolledX = 0.0f;
	float scrolledY = 0.0f;

	void Start() {
		
	}
	
	void Update() {

		// The offsets grow without bound; with a speed of 2, the offset reaches 2 after one
		// second.
		scrolledX += scrollSpeedX * Time.deltaTime;
		scrolledY += scrollSpeedY * Time.deltaTime;
		
		renderer.material.SetTextureOffset("_MainTex", new Vector2(scrolledX, scrolledY));
										   
	}
}

using System;
using UnityEngine;

[AddComponentMenu("Animators/Random Scale")]
public class RandomScaleAnimation : MonoBehaviour {

	public float scaleMin = 1f;
	public float scaleMax = 1.3f;

	public float scaleSpeedMin = 1f;
	public float scaleSpeedMax = 1.3f;

	private Vector3 initialScale;

	private float anim;
	private float scaleSpeed;
	private float scaleMagnitude;
	private float scaleOffset;

	// Use this for initialization
	void Start () {
		// Find a random speed
		scaleSpeed = Mathf.Lerp(scaleSpeedMin, scaleSpeedMax, UnityEngine.Random.value);
		// Find the random magnitude
		scaleMagnitude = Mathf.Lerp(scaleMin, scaleMax, UnityEngine.Random.value);
		// Find the offset to where the middlepoint is
		scaleOffset = scaleMin + (scaleMagnitude - scaleMin) / 2;
		// This is how much the graph will swing left and right
		scaleMagnitude = (scaleMagnitude - scaleMin) / 2;

		// Find initial scale
		initialScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// The scale will swing from (-scaleMagnitude + scaleOffset) to (scaleMagnitude + scaleOffset)
		float g = (float)Math.Sin((anim * scaleSpeed)) * scaleMagnitude + scaleOffset;

		// Multiplies the captured scale, so the motion does not compound over frames.
		transform.localScale = initialScale * g;
		anim += Time.deltaTime;
	}
}

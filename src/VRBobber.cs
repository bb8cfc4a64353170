/*
 * Bobs an object around its starting local position with a separate sine wave per axis. Each wave
 * has its own strength, speed and starting phase. The object can also pulse its scale between
 * scaleMin and scaleMax.
 */
using UnityEngine;

public class VRBobber: MonoBehaviour {
	
	private Vector3 initialPosition;
	private Vector3 initialScale;

    public bool scale;
    public float scaleMin;
    public float scaleMax;
    public float scaleSpeed;
	
	private float scaleMid;
	private float scaleStrength;
	private float scaleValue;
	
	public float xStrength;
	public float yStrength;
	public float zStrength;
	
	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	
	public float xLead;
	public float yLead;
	public float zLead;
	
	private float xValue;
	private float yValue;
	private float zValue;
	
	// Use this for initialization
	void Start () {
		xValue = xLead;
		yValue = yLead;
		zValue = zLead;

        // scaleMin 0.8 and scaleMax 1.2 give a midpoint of 1.0 and a strength of 0.2, so the sine
        // sweeps the factor across the whole range.
        scaleMid = (scaleMin + scaleMax) / 2;
        scaleStrength = (scaleMax - scaleMin) / 2;
        initialPosition = transform.localPosition;
		initialScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Each sine is sampled before its phase advances, so the first frame uses the lead values.
		float xT = Mathf.Sin(xValue) * xStrength;
		float yT = Mathf.Sin(yValue) * yStrength;
		float zT = Mathf.Sin(zValue) * zStrength;
		xValue += xSpeed * Time.deltaTime;
		yValue += ySpeed * Time.deltaTime;
		zValue += zSpeed * Time.deltaTime;
		
		Vector3 v = new Vector3(xT, yT, zT);
		
		transform.localPosition = initialPosition + v;

        if (scale) {
            float s = Mathf.Sin(scaleValue) * scaleStrength + scaleMid;
            scaleValue += scaleSpeed * Time.deltaTime;

            // The factor multiplies the scale saved at start rather than the current scale, so it
            // never compounds.
            transform.localScale = initialScale * s;
        }

    }
}

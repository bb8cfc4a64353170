/*
 * Makes a light flicker by adding a Perlin noise sample, scaled separately for each property, to
 * the colour, intensity and range the light had at start.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
[AddComponentMenu("Animators/Light Flicker")]
public class LightFlicker : MonoBehaviour {

	public float intensityDeviation = 2f;
	public float redDeviation;
	public float greenDeviation;
	public float blueDeviation;
	public float alphaDeviation;

	public float rangeDeviation = 2f;
	
	private Color startColor;
	private float startRange;
	private float startIntensity;

    public float xSpeed = 1;
    public float ySpeed = .5f;

    private float x;
    private float y;
	
	// Use this for initialization
	void Start () {
		startColor = light.color;
		startRange = light.range;
		startIntensity = light.intensity;
	}

	// Update is called once per frame
	void Update () {
		// The sample lies roughly between 0 and 1, so with intensityDeviation 2 and a start
		// intensity of 1 the intensity moves between about 1 and 3.
		float p = Mathf.PerlinNoise(x, y);

		Color c = startColor;
		c.r += p * redDeviation;
		c.g += p * greenDeviation;
		c.b += p * blueDeviation;
		c.a += p * alphaDeviation;
		light.color = c;
		
		light.intensity = startIntensity + intensityDeviation * p;
		light.range = startRange + rangeDeviation * p;

        // The two speeds set how fast the sample point moves through the noise, and so the flicker
        // rate.
        x += xSpeed * Time.deltaTime;
        y += ySpeed * Time.deltaTime;
	}
}

using UnityEngine;

[AddComponentMenu("Effects/Valve Gauge")]
public class ValveGauge : MonoBehaviour {
	/// <summary>
	/// Together with target, this defines the axis the needle position is measured on.
	/// </summary>
	public Transform start;			// The start of the gauge
	public Transform target;		// The gauge's needle (or similar)
	public float upperAngle = 180f;	// The angle in full capacity
	public float lowerAngle = 0.0f;	// The angle when emtpy
	public Vector3 rotationAxis = Vector3.forward; // The rotation axis (this object's local space(!))

	public ParticleEmitter steamEmitter; // A steam particle emitter
	public float steamTreshold = 0.75f;  // The maximum capacity will steam appear
	public float steamVelocityMin = 10f; // The minimum velocity at which the steam leaves the outlet
	public float steamVelocityMax = 20f; // When high preassure, the steam will jet out this fast.
	public float steamEmissionMin;       // The minimum amount of steam, when emitting
	public float steamEmissionMax = 100f;// The maximum amount of steam, at high preassure.

	public bool jitterEnabled = true;	// Is the noise jitter enabled?
	public float jitterMagnitude = 1f;	// The strength of the noise/jitter
	public float jitterSpeed = 2f;		// How fast we shake it

	private float distance;			// The distance from start to target
	private Vector3 direction;		// The direction from start to target
	private Quaternion localRotation;	// What our local rotation is.
	private float noise;			// Used for the noise jittering

	/// <summary>
	/// Distance and direction are captured once here, so needle 1.0 means the target is as far
	/// along the axis as at start.
	/// </summary>
	void Start () {
		// Calculate our distances.
		Vector3 gauge = target.position - start.position;
		direction = Vector3.Normalize(gauge);

		distance = gauge.magnitude;

		// Get our local rotation.
		localRotation = transform.localRotation;
	}
	
	void Update () {
		// The needle's local position.
		Vector3 gauge = target.position - start.position;
		Vector3 projection = Vector3.Project(gauge, direction);
		// Signed length along the starting direction: negative if target has moved behind start.
		// Example: start distance 2 and current projection 1 give a needle of 0.5.
		float positionOnAxis = projection.magnitude * Mathf.Sign ( Vector3.Dot (projection, direction) );
		
		// Multiply our magnitude with the sign of the dot product for the direction
		float needle = positionOnAxis / distance;

		// Apply jitter (if enabled).
		if(jitterEnabled) {
			noise += jitterSpeed * Time.deltaTime;
			// Perlin output of about 0..1 is shifted to about -0.5..0.5 and doubled, so jitter is
			// roughly plus or minus jitterMagnitude. The +50 makes the second coordinate differ
			// from the first.
			needle += (Mathf.PerlinNoise(noise, noise+50f)-0.5f) * jitterMagnitude * 2f;
		}
		// Clamped after jitter, so the needle stays in 0..1.
		needle = Mathf.Clamp01(needle);

		// Next off: If we're in steam mode (or close to it), spew out steam.
		if(needle < 1.0f-steamTreshold) {
			// 0 at the steam boundary, rising to 1 at needle 0. Example: steamTreshold 0.75 gives
			// steam below 0.25, and a needle of 0.125 gives 0.5.
			float threshold = 1f - needle / (1f-steamTreshold);

			if(steamEmitter != null) {
				// When emitted precentage is high, emitter is high.
				steamEmitter.emit = true;
				// Min and max are set to the same value, so the emission rate follows the
				// threshold without a random spread.
				steamEmitter.minEmission = Mathf.Lerp(steamEmissionMin, steamEmissionMax, threshold);
				steamEmitter.maxEmission = Mathf.Lerp(steamEmissionMin, steamEmissionMax, threshold);

				// When preassure is high, so is the speed it gets out.
				steamEmitter.localVelocity = new Vector3(0,0,Mathf.Lerp(steamVelocityMin, steamVelocityMax, threshold));
			
				// The sound: If we have a sound cue set up, play it.
				if(steamEmitter.audio!= null) {
					// Volume equals the threshold, so the sound is silent right at the boundary
					// and loudest at needle 0.
					steamEmitter.audio.volume = threshold;

					if( !steamEmitter.audio.isPlaying) {
						steamEmitter.audio.Play();
					}
				}
			}
		} else {
			if(steamEmitter != null) {
				if (steamEmitter.audio != null) {
					steamEmitter.audio.Stop();
				}
				
				steamEmitter.emit = false;
			}
		}

		// Finally, set our rotation.
		float animationAngle = Mathf.LerpAngle(upperAngle, lowerAngle, needle);
		// Applied on top of the rotation captured in Start. Needle 0 gives upperAngle and needle 1
		// gives lowerAngle, taking the shortest way round.
		transform.localRotation = localRotation * Quaternion.AngleAxis(animationAngle, rotationAxis);
	}
}

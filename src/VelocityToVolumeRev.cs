using UnityEngine;

[AddComponentMenu("Audio/Velocity To Volume (Reverse Support)")]
public class VelocityToVolumeRev : MonoBehaviour
{
	public enum VelocityMode
	{
		Angular,	// Uses angular velocity to create the parameters
		Linear		// Uses linear body motion to create the parameters
	}
	
	public Sound audioSource;       // The sound we'll play
	public Sound audioSourceReverse; // The reverse Sound we'll play
	public float minVolume;               // The emitter's minimum volume
	public float maxVolume = 1f;    // The emitter's maximum volume
	public float minVelocity;               // The velocity at which the volume starts rising
	public float maxVelocity = 5f;  // The velocity at which the volume reaches its maximum
	public VelocityMode mode;               // The speed detection mode (angular or (usual) linear)
	public Rigidbody body;          // The rigidbody to use for speed detection
	/// <summary>
	/// Velocity along this axis marks reverse travel; with the default, moving down counts as
	/// reverse.
	/// </summary>
	public Vector3 forwardAxis = Vector3.down; // The axis that is used to determine the forward motion/

	void Start ()
	{
		if (audioSource == null) {
			// Only the forward Sound falls back to this object. Update dereferences
			// audioSourceReverse, so it must be assigned.
			audioSource = GetComponent (typeof(Sound)) as Sound;
		}
		
		if (body == null) {
			body = this.rigidbody;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// First: Determine the speed in question.
		float velocity = mode == VelocityMode.Angular ? body.angularVelocity.magnitude : body.velocity.magnitude;

		// Determine if we're going the right or wrong way.
		bool reverse = false;
		if (mode == VelocityMode.Linear) {
			// Only linear mode can be reversed, so angular mode always uses the forward sound.
			reverse = Vector3.Dot (forwardAxis, body.velocity) > 0f;
		}

		// Here we set up the backwards sound (always using full velocity, up the the min. velocity, starting here).
		Sound selectedSound;
		if (reverse) {
			// Ignore this Sound, we're not going in the right direction.
			this.audioSource.Volume = 0f;
			// The unused sound is silenced and paused every frame, so only one of the two plays at
			// a time.
			this.audioSource.AudioSource.Pause ();

			// So setup the reverse sound.
			selectedSound = this.audioSourceReverse;
		} else {
			// Ignore this Sound, we're not going in the right direction.
			this.audioSourceReverse.Volume = 0f;
			this.audioSourceReverse.AudioSource.Pause ();

			// Use normal sound.
			selectedSound = this.audioSource;
		}
			 
		// If it's above our limit.
		if (velocity >= minVelocity) {
			// Interpolation value.
			float fracV = Mathf.Clamp01 ((velocity - minVelocity) / (maxVelocity - minVelocity));
			// The actual volume.
			float vol = Mathf.Lerp (minVolume, maxVolume, fracV);
			
			// Set and play if needed.
			selectedSound.Volume = vol;
			// Velocity is the full magnitude regardless of direction, so both sounds share the
			// same volume curve.
			if (!selectedSound.AudioSource.isPlaying) {
				selectedSound.AudioSource.Play ();
			}
		} else {
			// Set it all to zero.
			selectedSound.Volume = 0f;
			// Pause it.
			selectedSound.AudioSource.Pause ();
		}
	}
}

using UnityEngine;

[AddComponentMenu("Audio/Velocity To Volume")]
public class VelocityToVolume : MonoBehaviour {
	public enum VelocityMode
	{
		Angular,	// Uses angular velocity to create the parameters
		Linear		// Uses linear body motion to create the parameters
	}

	public Sound soundSource;	// The sound we'll play
	public float minVolume;		// The emitter's minimum volume
	public float maxVolume = 1f;	// The emitter's maximum volume
	public float minVelocity;	// The velocity at which the volume starts rising
	public float maxVelocity = 5f;  // The velocity at which the volume reaches its maximum
	public VelocityMode mode;	// The speed detection mode (angular or (usual) linear)
	public Rigidbody body;		// The rigidbody to use for speed detection
	public bool onlyOnContact;	// Play sound on collision only?

	private bool hasCollision;	// During the collison we set this
	/// <summary>
	/// Kept in 0..1; it rises and falls by deltaTime, so a full fade takes one second.
	/// </summary>
	private float contactFade; // The fade factor of the collision chance.

	void Start () {
		if(soundSource == null) {
			// Falls back to a Sound on this object; Update needs one to be found or assigned.
			soundSource = GetComponent (typeof(Sound)) as Sound;
		}

		if(body == null) {
			body = this.rigidbody;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Increase or decrease, depending on whether or not
		if(onlyOnContact && !hasCollision) {
			// Fades out only when contact is required and none happened since the last Update.
			contactFade -= Time.deltaTime;
		} else {
			contactFade += Time.deltaTime;
		}
		contactFade = Mathf.Clamp01(contactFade);
		
		// If not onlyOnContact, always max it.	
		if(!onlyOnContact) {
			// Forced to 1 when contact is not required, so the fade has no effect.
			contactFade = 1f;
		}

		// First: Determine the speed in question.
		float velocity = mode == VelocityMode.Angular ? body.angularVelocity.magnitude : body.velocity.magnitude;
		// Account for the contact fading.
		velocity *= contactFade;

		// If it's above our limit.
		if(velocity >= minVelocity) {
			// Interpolation value.
			float fracV = Mathf.Clamp01((velocity-minVelocity)/(maxVelocity - minVelocity));
			// The actual volume.
			float vol = Mathf.Lerp(minVolume, maxVolume, fracV);

			// Set and play if needed.
			soundSource.Volume = vol;
			// Volume was set above. Example: velocities 0..5, volumes 0..1 and speed 2.5 give
			// fracV 0.5 and volume 0.5. Play runs only when not already playing, so it is not
			// reissued each frame.
			if(!soundSource.AudioSource.isPlaying) {
				soundSource.AudioSource.Play();
			}
		} else {
			// Set it all to zero.
			soundSource.Volume = 0f;
			// Pause it.
			soundSource.AudioSource.Pause();
		}

		// Finally - always set the collision false. It will toggle back later.
		if(hasCollision) {
			// OnCollisionStay sets this again while touching, so it is true only if contact
			// happened since the last Update.
			hasCollision = false;
		}
	}

	void OnCollisionStay(Collision other) {
		// Make sure we play this.
		hasCollision = true;
	}
}

using UnityEngine;

/// <summary>
/// The thrust of a rocket module: while the module's key is down it pushes the ship's body along the
/// rocket's direction at the rocket's position, with its flame emitting and its sound playing.
/// </summary>
[AddComponentMenu("Ship/Thruster")]
[RequireComponent(typeof(ShipModule))]
public class Thruster : MonoBehaviour {
	/// <summary>
	/// Freezes all thrusters, e.g. during the level start and goal effects.
	/// </summary>
	public static bool Disabled;

	public ParticleEmitter Effect;
	public AudioClip ThrustSound;
	public float Force = 400;

	private AudioSource thrustAudioSource;
	private KeyBinding keyBinding;
	private Quaternion offsetRotation;
	private bool firing = false;

	void Start() {
		thrustAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		thrustAudioSource.clip = ThrustSound;
		thrustAudioSource.playOnAwake = false;
		thrustAudioSource.loop = true;
		thrustAudioSource.rolloffFactor = 0.0f;

		Effect.emit = false;

		ShipModule shipModule = gameObject.GetComponent(typeof(ShipModule)) as ShipModule;
		offsetRotation = shipModule.OffsetRotation;
		keyBinding = shipModule.KeyBinding;
	}

	void Update() {
		bool fire = !Disabled && keyBinding.IsDown();
		if (fire != firing) {
			firing = fire;
			Effect.emit = firing;
			if (firing) {
				thrustAudioSource.Play();
			} else {
				thrustAudioSource.Stop();
			}
		}
		thrustAudioSource.volume = Sound.SoundVolume;
	}

	void FixedUpdate() {
		if (firing) {
			Vector3 direction = transform.rotation * offsetRotation * Vector3.up;
			transform.parent.rigidbody.AddForceAtPosition(direction * Force, transform.position);
		}
	}
}

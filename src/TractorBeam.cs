/*
 * Ship module that, while its key binding is held, casts a ray along the module's mounted down
 * direction and pulls or pushes rigidbodies carrying TractorBeamAffected, applying the opposite
 * force to the parent's rigidbody. Update reads the key into currentButton and draws the beam.
 * FixedUpdate applies forces through Pull or Push, which store the beam offset through ShowBeam
 * for the next Update. Start must run first: it builds three looping audio sources, clones the
 * effect and reads the ShipModule's rotation and binding.
 */
using UnityEngine;

[AddComponentMenu("Ship/Tractor Beam")]
[RequireComponent(typeof(ShipModule))]
public class TractorBeam : MonoBehaviour {
	public LineRenderer Effect;
	public AudioSource CatchSound;
	public AudioClip PullSound;
	public AudioClip PushSound;
	public AudioClip HoldSound;

	public float PullForce = 400;
	public float PushForce = 800;
	public float Reach = 20;
	public Color PullColor = Color.green;
	public Color PushColor = Color.red;
	public bool HasPush = true;
	public bool HasPull = true;

	private enum Button {
		None = -1, Pull, Push
	}

	/// <summary>
	/// Rigidbody currently caught by the pull; whenever it changes or is cleared, the old one gets
	/// OnTractorBeamRelease.
	/// </summary>
	internal Rigidbody pulled;

	private AudioSource pullAudioSource;
	private AudioSource pushAudioSource;
	private AudioSource holdAudioSource;
	private bool HasPlayedSound = false;

	private float catchVolume;

	private Vector3 effectStart;
	private Vector3 effectEnd;
	private Quaternion offsetRotation;

	/// <summary>
	/// Reach cut down by FindActualReach to the nearest hit on the parent's own colliders; Pull,
	/// Push and the idle beam length all use it.
	/// </summary>
	private float actualReach = 20;
	private Button currentButton = Button.None;
	private KeyBinding keyBinding;
	private bool keyHeldDown = false;

	void Start() {
		actualReach = Reach;
		
		// Ignore Raycast layer
		gameObject.layer = 2;
		
		// Set up first audio source for continuous pulling sound
		pullAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		pullAudioSource.clip = PullSound;
		pullAudioSource.playOnAwake = false;
		pullAudioSource.loop = true;
		pullAudioSource.rolloffFactor = 0.0f;
		
		// Set up second audio source for continuous pushing sound
		pushAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		pushAudioSource.clip = PushSound;
		pushAudioSource.playOnAwake = false;
		pushAudioSource.loop = true;
		pushAudioSource.rolloffFactor = 0.0f;
		
		// Set up third audio source for continuous holding sound
		holdAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		holdAudioSource.clip = HoldSound;
		holdAudioSource.playOnAwake = false;
		holdAudioSource.loop = true;
		holdAudioSource.rolloffFactor = 0.0f;

		if(CatchSound != null) {
			// Keeps the inspector volume so each catch scales it by Sound.SoundVolume instead of
			// compounding the previous value.
			catchVolume = CatchSound.volume;
		}
		
		Effect = Instantiate(Effect) as LineRenderer;
		//Fixed TractorBeam speed
		Effect.renderer.material.SetFloat("TractorBeamSpeed", 1.0f);
		Effect.transform.parent = transform;
		
		ShipModule shipModule = gameObject.GetComponent(typeof(ShipModule)) as ShipModule;
		offsetRotation = shipModule.OffsetRotation;
		keyBinding = shipModule.KeyBinding;
		FindActualReach();
	}

	/// <summary>
	/// Casts the beam ray against each collider under the parent and keeps the shortest hit: with
	/// Reach 20 and a hull collider hit at 3.5, actualReach becomes 3.5. Colliders that the ray
	/// misses leave it unchanged.
	/// </summary>
	void FindActualReach() {
		// find all colliders belonging to the object this module is mounted on
		Component[] colliders = transform.parent.GetComponentsInChildren(typeof(Collider));
		
		foreach(Collider ignoredCollider in colliders) {
			Ray colliderRay = new Ray(transform.position, transform.rotation * offsetRotation * Vector3.down);
			RaycastHit hit;
			if(ignoredCollider.Raycast(colliderRay, out hit, Reach)) {
				actualReach = Mathf.Min(hit.distance, actualReach);
			}
		}
	}

	/// <summary>
	/// effectStart is refreshed every frame so the beam follows the module between physics steps,
	/// while effectEnd keeps the offset from the last Pull or Push.
	/// </summary>
	void Update() {
		UpdateButtons();
		
		UpdateVolume();
		
		effectStart = transform.position;
		Effect.SetPosition(0, effectStart);
		Effect.SetPosition(1, effectStart + effectEnd);
		//fixed length on the tractor beam
		Effect.material.SetFloat("TractorBeamLength", effectEnd.magnitude);
	}
	
	void UpdateVolume() {
		pullAudioSource.volume = Sound.SoundVolume;
		pushAudioSource.volume = Sound.SoundVolume;
		holdAudioSource.volume = Sound.SoundVolume;
	}

	void FixedUpdate() {
		if(currentButton == Button.Pull) {
			Pull();
			Effect.enabled = true;
		} else if(currentButton == Button.Push) {
			Push();
			Effect.enabled = true;
		} else {
			HideBeam();
		}
	}
	
	/// <summary>
	/// One binding drives both modes: pull wins when HasPull is set, and push is used only without
	/// it. With neither flag set, keyHeldDown still toggles but currentButton stays None.
	/// </summary>
	void UpdateButtons() {
		if(keyHeldDown) {
			if(!keyBinding.IsDown()) {
				if(HasPull) {
					StopPull();
				} else if(HasPush) {
					StopPush();
				}
				keyHeldDown = false;
				currentButton = Button.None;
			}
		} else {
			if(keyBinding.IsDown()) {
				if(HasPull) {
					StartPull();
				} else if(HasPush) {
					StartPush();
				}
				keyHeldDown = true;
			}
		}
	}

	void Pull() {
		RaycastHit hit;
		if(Physics.Raycast(transform.position, transform.rotation * offsetRotation * Vector3.down, out hit, actualReach)) {
			TractorBeamAffected beamAffected = (TractorBeamAffected) hit.transform.gameObject.GetComponent(typeof(TractorBeamAffected));
			if(beamAffected != null && hit.rigidbody) {
				if(!HasPlayedSound) {
					if(CatchSound != null) {
						CatchSound.volume = catchVolume * Sound.SoundVolume;
						CatchSound.Play();
					}
					holdAudioSource.Play();
					pullAudioSource.Stop();
					HasPlayedSound = true;
				}

				Vector3 force;
				// Simple mode pulls toward the target's origin at its centre of mass; otherwise,
				// force applied at the hit point also adds torque.
				if(beamAffected.useSimpleTractor) {
					Vector3 offset = transform.position - beamAffected.transform.position;
					force = offset.normalized * PullForce;
					hit.rigidbody.AddForce(force, ForceMode.Force);
					if(transform.parent.rigidbody) {
						transform.parent.rigidbody.AddForce(-force, ForceMode.Force);
					}
				} else {
					force = (transform.position - hit.point).normalized * PullForce;
					hit.rigidbody.AddForceAtPosition(force, hit.point, ForceMode.Force);
					if(transform.parent.rigidbody) {
						transform.parent.rigidbody.AddForceAtPosition(-force, hit.point, ForceMode.Force);
					}
				}

				// Switching targets releases the old one before announcing the pull to the new
				// one.
				if(pulled != hit.rigidbody) {
					if(pulled != null) {
						pulled.SendMessage("OnTractorBeamRelease", SendMessageOptions.DontRequireReceiver);
					}
					hit.transform.gameObject.SendMessage("OnTractorBeamPull", SendMessageOptions.DontRequireReceiver);
					pulled = hit.rigidbody;
				}
			} else if(pulled != null) {
				BeamReleased();
			}

			ShowBeam(transform.position, hit.point);
		} else {
			ShowBeam(transform.position, transform.position + transform.rotation * offsetRotation * Vector3.down * actualReach);
			if(pulled != null) {
				BeamReleased();
			}
		}
		// Restores pull speed and colour every step, since Push overwrites them on the same
		// material.
		Effect.renderer.material.SetFloat("TractorBeamSpeed", 1.0f);
		Effect.renderer.material.color = PullColor;
	}

	/// <summary>
	/// Pushes away from the module at the hit point but, unlike Pull, keeps no pulled target and
	/// sends no messages.
	/// </summary>
	void Push() {
		Effect.renderer.material.SetFloat("TractorBeamSpeed", -2.0f);
		Effect.renderer.material.color = PushColor;
		RaycastHit hit;
		if(Physics.Raycast(transform.position, transform.rotation * offsetRotation * Vector3.down, out hit, actualReach)) {
			if(hit.transform.gameObject.GetComponent(typeof(TractorBeamAffected)) && hit.rigidbody) {
				Vector3 force = (hit.point - transform.position).normalized * PushForce;
				hit.rigidbody.AddForceAtPosition(force, hit.point);
				if(transform.parent.rigidbody) {
					transform.parent.rigidbody.AddForceAtPosition(-force, hit.point);
				}
			}
			ShowBeam(transform.position, hit.point);
		} else {
			ShowBeam(transform.position, transform.position + transform.rotation * offsetRotation * Vector3.down * actualReach);
		}
	}
	
	/// <summary>
	/// Stores the offset, not the end point, so Update can add it to the module's current position.
	/// </summary>
	void ShowBeam(Vector3 from, Vector3 to) {
		effectStart = from;
		effectEnd = to - from;
	}
	
	void HideBeam() {
		Effect.enabled = false;
	}

	void StartPush() {
		if(currentButton == Button.Pull) StopPull();
		pushAudioSource.Play();
		
		currentButton = Button.Push;
	}

	void StopPush() {
		pushAudioSource.Stop();
	}

	void StartPull() {
		if(currentButton == Button.Push) {
			StopPush();
		}
		pullAudioSource.Play();
		
		// Runs one pull at once from Update, so the beam and catch react on the keypress frame
		// before the next FixedUpdate.
		Pull();
		currentButton = Button.Pull;
	}

	void StopPull() {
		if(pulled != null) {
			pulled.SendMessage("OnTractorBeamRelease", SendMessageOptions.DontRequireReceiver);
			pulled = null;
		}

		pullAudioSource.Stop();
		holdAudioSource.Stop();
		
		HasPlayedSound = false;
	}
	
	/// <summary>
	/// Target lost while the key is still held, so the sound goes back to the pull loop. Needs
	/// pulled to be non-null.
	/// </summary>
	void BeamReleased() {
		pulled.SendMessage("OnTractorBeamRelease", SendMessageOptions.DontRequireReceiver);
		pulled = null;
		
		holdAudioSource.Stop();
		pullAudioSource.Play();
		HasPlayedSound = false;
	}
}

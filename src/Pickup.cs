/*
 * A collectable module part whose collected state is kept in the profile under "Standard:" plus
 * part, together with id. Every Awake zeroes the shared static counters, and Unity runs all scene
 * Awakes before any Start. Each Start then counts the pickup toward the total, counts it as
 * collected if the profile says so, and pushes the running counts to the GUI and the level's
 * profile entry. Touching it with the ship plays a sound, spawns effect and text, records the
 * module and destroys it.
 */
using System;
using UnityEngine;

public class Pickup : MonoBehaviour {
	public const string Theme = "Standard";

	private bool sentEvent;
	public string part = "ModuleI";

	public int id = -1;

	private static int totalPickups = 0;
	private static int collectedPickups = 0;

	public AudioClip completedClip;

	public GameObject SpawnOnCollide;
	public GameObject FloatingText;
	public GameObject FloatingTextGerman;
	public GameObject GhostObject;

	void Awake() {
		if (CurrentLanguage.ActiveLanguage == Language.German) {
			FloatingText = FloatingTextGerman;
		}

		collectedPickups = 0;
		totalPickups = 0;
	}

	void Start () {
		if (id < 0) {
			throw new System.Exception ("Can't have a negative pickup ID.");
		}
		if (Profiles.HasCollectedModule (Theme+":"+part, id)) {
			collectedPickups++;
			gameObject.active = false;
			// An already collected part is deactivated and, if a ghost prefab is set, replaced by
			// a ghost under the same parent.
			if (GhostObject != null) {
				GameObject ghost = Instantiate(GhostObject, transform.position, Quaternion.identity) as GameObject;
                ghost.transform.parent = transform.parent;
			}
		    Destroy (gameObject);
		}
		// This still runs for collected parts, because Destroy does not leave the method, so the
		// total includes them.
		totalPickups++;

		IngameGui.CollectedParts = collectedPickups;
		IngameGui.TotalParts = totalPickups;
		Profiles.PartsCollectedOnLevel (Application.loadedLevel, IngameGui.CollectedParts);
	}


	// --------[ METHODS
	void OnTriggerEnter(Collider collider) {
		if (collider.attachedRigidbody == null) return;

		ShipIdentifier identifier = collider.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
		if (identifier != null) {
			PickedUpByShip();
		}
	}

	void PickedUpByShip() {
		// sentEvent stops a second trigger contact in the same frame from counting the part twice
		// before the deferred Destroy takes effect.
		if (!sentEvent) {
			sentEvent = true;
			AudioSource.PlayClipAtPoint(completedClip, transform.position, Sound.SoundVolume);
			collectedPickups++;
			GameObject go = Instantiate(SpawnOnCollide, transform.position, Quaternion.identity) as GameObject;
			go.hideFlags = HideFlags.HideInInspector;

            GameObject text = Instantiate(FloatingText, transform.position, Quaternion.identity) as GameObject;
            text.hideFlags = HideFlags.HideInInspector;

		    IngameGui.CollectedParts = collectedPickups;
			Profiles.PartsCollectedOnLevel (Application.loadedLevel, IngameGui.CollectedParts);
			Profiles.ModulePickedUp (Theme+":"+part, id);

			Destroy (gameObject);
		}
	}


}

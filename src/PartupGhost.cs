/*
 * A collectable marker that reacts when touched by a rigidbody carrying a ShipIdentifier. It plays
 * CompletedClip at its position scaled by the sound volume, spawns and activates the pickup effect
 * and floating text, then destroys itself. Awake swaps in the German floating-text prefab when
 * German is active, so the swap happens before any pickup uses it.
 */
using UnityEngine;

public class PartupGhost : MonoBehaviour {
    public AudioClip CompletedClip;

    public GameObject FloatingText;
    public GameObject FloatingTextGerman;
    public GameObject PickupEffect;

    void Awake() {
        if (CurrentLanguage.ActiveLanguage == Language.German) {
            FloatingText = FloatingTextGerman;
        }
    }

    void Update() {

    }

    // --------[ METHODS
    void OnTriggerEnter(Collider collider) {
        if (collider.attachedRigidbody == null) return;

        ShipIdentifier identifier = collider.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
        if (identifier != null) {
            Pickup();
        }
    }

    void Pickup() {
        AudioSource.PlayClipAtPoint(CompletedClip, transform.position, Sound.SoundVolume);

        GameObject pickupEffect = Instantiate(PickupEffect, transform.position, Quaternion.identity) as GameObject;
        pickupEffect.active = true;

        GameObject go = Instantiate(FloatingText, transform.position, Quaternion.identity) as GameObject;
        go.active = true;

        Destroy(gameObject);
    }
}

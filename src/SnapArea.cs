/*
 * A hidden trigger that captures one Snapper at a time. While a rigidbody stays inside and no
 * snapper is held, that rigidbody's Snapper is taken if it is not being pulled and is allowed, and
 * SnapTo is called. Release frees the area for the next snapper.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Snap Area")]
public class SnapArea : MonoBehaviour {
    public Snapper[] allowedSnappers;

    internal Snapper snapper;

    void Awake() {
        renderer.enabled = false;
    }

    void Start() {
    }

    void Update() {
    }

    void OnTriggerStay(Collider other) {
        if (snapper != null) return;
        if (other.attachedRigidbody == null) return;
        snapper = other.attachedRigidbody.GetComponent(typeof(Snapper)) as Snapper;
        if (snapper == null) return;

        if (snapper.pulling) {
            snapper = null;
            return;
        }

        if (AllowedSnapper(snapper)) {
            snapper.SnapTo(this);
        } else {
            snapper = null;
        }
    }

    bool AllowedSnapper(Snapper other) {
        // An empty allowed list accepts any snapper.
        if (allowedSnappers.Length == 0) return true;
        foreach (Snapper snapper in allowedSnappers) {
            if (snapper == other) return true;
        }
        return false;
    }

    public void Release() {
        snapper = null;
    }

}

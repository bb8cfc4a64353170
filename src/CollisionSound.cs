/*
 * Plays a ClipList sound at this object when a collision is hard enough. A hit counts by relative
 * linear speed or, if AlsoAngular is set, by the angular velocity held by VelocityMiniDump. It can
 * also be limited to hits against rigidbodies that carry a ShipIdentifier.
 */
using UnityEngine;

[AddComponentMenu("Physics/Collision Sound")]
public class CollisionSound : MonoBehaviour {
    public ClipList Sounds;

    public bool OnlyOnShip;
    public float VelocityThreshold = 3;
    public bool IgnoreDistance;
    
    public bool AlsoAngular;
    public float AngularThreshold = 1;
    
    public float Volume = 1;
    public float RolloffFactor = 1;
	public float RolloffThreshold = 1;
    public float Pitch = 1;

    private VelocityMiniDump miniDump;

    void OnCollisionEnter(Collision collision) {
        bool shouldPlay = false;
        if(collision.relativeVelocity.magnitude > VelocityThreshold) {
            shouldPlay = true;
        } 
        
        if (AlsoAngular) {
            if (miniDump == null) {
                // Fetched on the first collision that needs it and kept for later ones.
                miniDump = VelocityMiniDump.Get(this);
            }
            if (miniDump.angularVelocity.magnitude > AngularThreshold) {
                shouldPlay = true;
            }
        }

        // This filter can only clear the flag, so it can suppress a sound but never trigger one.
        if (OnlyOnShip) {
            if (shouldPlay) {
                // A collider without an attached rigidbody never counts as a ship.
                if (collision.collider.attachedRigidbody == null) {
                    shouldPlay = false;
                } else {
                    Component c = collision.collider.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier));
                    if (c == null)
                        shouldPlay = false;
                }
            }
        }
        
        if (shouldPlay) {
            AudioEffectManager.Play(Sounds, transform.position, Volume, RolloffFactor, RolloffThreshold, Pitch, IgnoreDistance);
        }
    }
}

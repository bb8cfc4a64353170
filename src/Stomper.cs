/*
 * Pushes the body along direction with force each fixed step while no cooldown runs. A collision
 * outside the cooldown flips direction, starts cooldown seconds without force and plays
 * CollisionSound.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Gameplay/Stomper")]
public class Stomper : MonoBehaviour
{
    public float force;
    public Vector3 direction;
    public AudioSource CollisionSound;

    public float cooldown = 0;
    private float timer = 0;

    void FixedUpdate() {
        if (timer > 0) {
            timer -= Time.fixedDeltaTime;
        }
        if (timer <= 0) {
            rigidbody.AddForce(direction * force);
        }
    }

    void OnCollisionEnter() {
        if (timer <= 0) {
            direction *= -1;
            timer = cooldown;
            if (this.CollisionSound != null) this.CollisionSound.Play();
        }
    }
}

using UnityEngine;

[AddComponentMenu("Miscellaneous/Particle Stop")]
public class ParticleStop : MonoBehaviour
{
    void DetachObjectAndStop(Breakable breakable)
    {
        // Unparent, and wait a bit for smoke to gradually fade out.
        transform.parent = null;
        // This stops new particles only; existing ones live on until the delayed destroy.
        particleEmitter.emit = false;
        UnityEngine.Object.Destroy(gameObject, 5f);
    }
}

/*
 * Drives a particle emitter from this rigidbody's spin. Below minVelocity emission stops;
 * otherwise the emission rate and the downward particle speed scale with angular speed between
 * minVelocity and maxVelocity.
 */
using UnityEngine;

public class RotationToParticle : MonoBehaviour
{
    public ParticleEmitter emitter;
    public float emitterVelocityMin = 10.0f;
    public float emitterVelocityMax = 20.0f;
    public float emitterEmissionMin = 0.0f;
    public float emitterEmissionMax = 100.0f;
    public float minVelocity = 0.0f;
    public float maxVelocity = 5.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        float magnitude = rigidbody.angularVelocity.magnitude;
        if (magnitude >= minVelocity)
        {
            // With the defaults, an angular speed of 2.5 gives 0.5, so emission is 50 and local
            // velocity is (0, -15, 0); speeds above 5 clamp to the maximums.
            var lerpValue = Mathf.Clamp01((magnitude - minVelocity) / (maxVelocity - minVelocity));
            emitter.emit = true;
            emitter.minEmission = Mathf.Lerp(emitterEmissionMin, emitterEmissionMax, lerpValue);
            emitter.maxEmission = Mathf.Lerp(emitterEmissionMin, emitterEmissionMax, lerpValue);
            emitter.localVelocity = new Vector3(0, -Mathf.Lerp(emitterVelocityMin, emitterVelocityMax, lerpValue), 0);
        }
        else
        {
            emitter.emit = false;
        }
    }
}

/*
 * Advances the particle emitter at start so it looks as if it had already been running.
 */
using UnityEngine;

[AddComponentMenu("Animators/PreCache Particles")]
public class CacheParticles :  MonoBehaviour {

    public float PreCacheSeconds;

	private void Start() {
		// Steps by the fixed time step, so PreCacheSeconds of 1 with a step of 0.02 gives about 50
		// simulations.
		for (float f = 0; f < PreCacheSeconds; f += Time.fixedDeltaTime) {
			this.particleEmitter.Simulate(Time.fixedDeltaTime);
		}
	}
}

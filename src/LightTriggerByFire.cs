using UnityEngine;

/// <summary>
/// A torch that fire lights: after fire particles have hit it for wakeup seconds, lightToTrigger is switched on,
/// and emitterToTrigger, if any, starts emitting (the flames).
/// </summary>
[AddComponentMenu("Gameplay/Light Trigger By Fire")]
public class LightTriggerByFire : MonoBehaviour
{
	public Light				lightToTrigger;					/// The light that is switched on.
	public ParticleEmitter		emitterToTrigger;				/// The flames that start, if any.
	public float				wakeup = 0.5f;					/// Seconds of fire it takes to light.

	/// A fire particle hit it.
	private void OnParticleCollision (GameObject other)
	{
		if (lightToTrigger.enabled)
		{
			return;
		}
		wakeup -= Time.deltaTime;
		if (wakeup <= 0)
		{
			lightToTrigger.enabled = true;
			if (emitterToTrigger != null)
			{
				emitterToTrigger.emit = true;
			}
		}
	}
}

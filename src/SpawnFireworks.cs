/*
 * Spawns a copy of the given object at this transform, then stops the particle emitter.
 */
using UnityEngine;

public class SpawnFireworks : MonoBehaviour {

	public ParticleEmitter emitter;
	
	void SpawnBoom( GameObject gameObjectName )
	{
		Instantiate (gameObjectName, this.transform.position, this.transform.rotation);
		emitter.emit = false;
	}
}

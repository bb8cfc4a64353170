/*
 * Spawns spawnPrefab at this transform, hidden from the hierarchy and ignoring collision with this
 * object, whenever the timer exceeds spawnRate. spawnRateOffset is the timer's starting value:
 * with an offset of 0.5 and a rate of 1, the first spawn comes after about half a second.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Spawner")]
public class Spawner : MonoBehaviour {
    public GameObject spawnPrefab;
    public float spawnRate = 1;
    public float spawnRateOffset;

    internal float timer;

	// Use this for initialization
	void Start () {
        timer = spawnRateOffset;
	}
	
	// Update is called once per frame
	void Update () {
        if (spawnPrefab == null) return;

        if (timer > spawnRate) {
            GameObject go = Instantiate(spawnPrefab, transform.position, transform.rotation) as GameObject;
            go.hideFlags = HideFlags.HideInHierarchy;
            if (collider != null && go.collider != null) {
                Physics.IgnoreCollision(collider, go.collider);
            }
            timer = 0;
        } else {
            timer += Time.deltaTime;
        }
	}
}

/*
 * Leaves a trail of prefab copies behind this object. A pool of copies is spawned, and each time
 * trailCooldown runs out, the next copy in round-robin order jumps to the current position and
 * rotation. Changing numberOfChilds at runtime destroys the pool and rebuilds it.
 */
using UnityEngine;

public class Trail : MonoBehaviour {
	public GameObject childPrefab;
	public int numberOfChilds;
	public float trailCooldown;

	private GameObject[] childs;
	private int currentChildIndex;
	private float cooldown;

	void Start () {
		CreateChilds();
	}

	private void CreateChilds() {
		if(childs != null) {
			foreach(GameObject go in childs) {
				Destroy(go);
			}
		}

		childs = new GameObject[numberOfChilds];
		for(int i = 0; i < childs.Length; i++) {
			var go = Instantiate(childPrefab, transform.position, transform.rotation) as GameObject;
			// The copies share this object's parent instead of being its children, so they stay
			// where they were placed.
			go.transform.parent = transform.parent;
			childs[i] = go;
		}

		cooldown = trailCooldown;
		currentChildIndex = 0;
	}

	void Update () {
		cooldown -= Time.deltaTime;
		if(cooldown <= 0.0f) {
			var child = childs[currentChildIndex].transform;
			child.position = transform.position;
			child.rotation = transform.rotation;

			cooldown = trailCooldown;

			// With three copies, the index runs 0, 1, 2 and then wraps back to 0.
			if(++currentChildIndex >= childs.Length) {
				currentChildIndex = 0;
			}
		}

		if(numberOfChilds != childs.Length) {
			CreateChilds();
		}
	}
}

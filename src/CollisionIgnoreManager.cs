using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's registry of colliders that ignore whole layers (see AddIgnore): each collider added with its layer
/// and a mask of layers to ignore stops colliding with every registered collider on those layers, and with every
/// registered collider whose mask holds its own layer.
/// </summary>
[AddComponentMenu("Physics/Collision Ignore Manager")]
public class CollisionIgnoreManager : MonoBehaviour
{
	private class Entry
	{
		public Collider collider;
		public int layer;
		public int ignoreLayers;
	}

	private static CollisionIgnoreManager singleton;

	private List<Entry> entries = new List<Entry>();

	/// The scene's manager; made when there is none.
	public static CollisionIgnoreManager GetSingleton ()
	{
		if (singleton == null)
		{
			singleton = FindObjectOfType(typeof(CollisionIgnoreManager)) as CollisionIgnoreManager;
			if (singleton == null)
			{
				singleton = new GameObject("CollisionIgnoreManager").AddComponent(typeof(CollisionIgnoreManager)) as CollisionIgnoreManager;
			}
		}
		return singleton;
	}

	/// Registers collider on layer myLayer (a layer number) as ignoring the layers in the mask ignoreLayers.
	public void AddIgnore (Collider collider, int myLayer, int ignoreLayers)
	{
		entries.RemoveAll(e => e.collider == null);
		foreach (Entry e in entries)
		{
			if ((ignoreLayers & (1 << e.layer)) != 0 || (e.ignoreLayers & (1 << myLayer)) != 0)
			{
				Physics.IgnoreCollision(collider, e.collider);
			}
		}

		Entry entry = new Entry();
		entry.collider = collider;
		entry.layer = myLayer;
		entry.ignoreLayers = ignoreLayers;
		entries.Add(entry);
	}
}

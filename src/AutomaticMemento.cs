/*
 * On Awake, passes its own GameObject to MementoManager.ApplyMenentosToObject.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Automatic Memento")]
public class AutomaticMemento : MonoBehaviour {
	
	void Awake()
	{
		MementoManager.ApplyMenentosToObject(gameObject);
	}
}

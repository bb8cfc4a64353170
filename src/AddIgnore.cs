/*
 * At Start, hands CollisionIgnoreManager this collider, either the object's layer or the override
 * mask's value, and the ignore mask.
 */
using UnityEngine;

public class AddIgnore : MonoBehaviour
{
    public LayerMask ignoreLayer;
    public bool overrideMyLayer;
    public LayerMask overriddenMyLayer;

	void Start()
	{
		CollisionIgnoreManager cim = CollisionIgnoreManager.GetSingleton();
		cim.AddIgnore(collider, overrideMyLayer ? overriddenMyLayer.value : gameObject.layer, ignoreLayer.value);
	}
}

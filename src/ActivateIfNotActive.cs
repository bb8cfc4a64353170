/*
 * Each frame, enables the target component once the trigger object exists and is inactive; this
 * component never turns it back off.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Activate if not active")]
public class ActivateIfNotActive : MonoBehaviour 
{
	public GameObject TriggerObject;
	public MonoBehaviour TargetComponent;
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (TriggerObject != null && !TriggerObject.active)
		{
			TargetComponent.enabled = true;
		}
		
	}
}

/*
 * Saves a WindArea's strength, world-space flag, particle-update flag and enabled state. On
 * restore it clears the WindArea's blockers list and toggles its GameObject off and on before
 * applying the saved values.
 */
using UnityEngine;

[RequireComponent(typeof(WindArea))]
[AddComponentMenu("Persistency/Memento/WindArea Memento")]
public class WindAreaMemento : Memento 
{
	WindArea target;
	Vector3 mementoStrength;
	bool mementoWorldSpace;
	bool mementoUpdateParticles;		
	bool mementoEnabled;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(WindArea)) as WindArea;
		base.Awake ();
	}	
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.blockers.Clear ();
		// The double toggle leaves active unchanged but runs the object's disable and enable
		// handling in between. That handling runs before the saved values below are assigned, so
		// it still sees the pre-load settings.
		target.gameObject.active = !target.gameObject.active; // Kinda dirty Cleanup to force updateParticles
		target.gameObject.active = !target.gameObject.active;
		target.strength = mementoStrength;
		target.useWorldSpace = mementoWorldSpace;
		target.updateParticles = mementoUpdateParticles;
		target.enabled = mementoEnabled;
	}
	
	public override void SaveMemento ()
	{
		mementoStrength = target.strength;
		mementoWorldSpace = target.useWorldSpace;
		mementoUpdateParticles = target.updateParticles;		
		mementoEnabled = target.enabled;
		base.SaveMemento ();
	}
}

/*
 * Saves and restores whether the sibling LightTriggerByFire's light is enabled, whether its
 * emitter emits, and its wakeup value, after the base object state. lightToTrigger is used without
 * a null check, so it must be assigned.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Light Trigger By Fire Memento"), RequireComponent(typeof(LightTriggerByFire))]
public class LightTriggerByFireMemento : Memento
{
    private LightTriggerByFire target;
	//MEMENTO
	bool mementoLightEnabled;
    bool mementoEmitterEmit;
    float mementoWakeup;
	//END MEMENTO

	public override void Awake ()
	{
        target = GetComponent(typeof(LightTriggerByFire)) as LightTriggerByFire;
	    
		base.Awake ();
	}
	

	public override void LoadMemento ()
	{
		base.LoadMemento();

		//MEMENTO
		target.lightToTrigger.enabled = mementoLightEnabled;
		// The emitter is optional; without one, its emit value is neither saved nor restored.
		if(target.emitterToTrigger != null)
		{
	        target.emitterToTrigger.emit = mementoEmitterEmit;
		}
        target.wakeup = mementoWakeup;
		//END MEMENTO
	}	
	
	public override void SaveMemento ()
	{
		//MEMENTO
		mementoLightEnabled = target.lightToTrigger.enabled;
		if(target.emitterToTrigger != null)
		{
            mementoEmitterEmit = target.emitterToTrigger.emit;
		}
        mementoWakeup = target.wakeup;
		//END MEMENTO

		base.SaveMemento();
	}
}

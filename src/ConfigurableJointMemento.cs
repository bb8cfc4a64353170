/*
 * Saves and restores the six linear and angular motion modes of the sibling ConfigurableJoint and
 * its configuredInWorldSpace flag, on top of the base object state. The fields are internal, so
 * other code in the same assembly can read or change the stored snapshot.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Configurable Joint Memento"), RequireComponent(typeof(ConfigurableJoint))]
public class ConfigurableJointMemento : Memento
{
	private ConfigurableJoint target;
	
	//MEMENTO
	internal ConfigurableJointMotion mementoXMotion;
	internal ConfigurableJointMotion mementoYMotion;
	internal ConfigurableJointMotion mementoZMotion;
	internal ConfigurableJointMotion mementoAngularXMotion;
	internal ConfigurableJointMotion mementoAngularYMotion;
	internal ConfigurableJointMotion mementoAngularZMotion;
	internal bool mementoConfiguredInWorldSpace;
	//END MEMENTO
	
	public override void Awake ()
	{
		target = GetComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;
		
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento();
		
		//MEMENTO
		target.xMotion = mementoXMotion;
		target.yMotion = mementoYMotion;
		target.zMotion = mementoZMotion;
		target.angularXMotion = mementoAngularXMotion;
		target.angularYMotion = mementoAngularYMotion;
		target.angularZMotion = mementoAngularZMotion;
		// This is checked after base.LoadMemento, which has already put back the saved active
		// flag. If the object ends up inactive, configuredInWorldSpace keeps its current value
		// instead of the saved one.
		if(target.gameObject.active)
		{
			target.configuredInWorldSpace = mementoConfiguredInWorldSpace;
		}
		//END MEMENTO
	}
	
	public override void SaveMemento ()
	{
		//MEMENTO
		mementoXMotion = target.xMotion;
		mementoYMotion = target.yMotion;
		mementoZMotion = target.zMotion;
		mementoAngularXMotion = target.angularXMotion;
		mementoAngularYMotion = target.angularYMotion;
		mementoAngularZMotion = target.angularZMotion;
		mementoConfiguredInWorldSpace = target.configuredInWorldSpace;
		//END MEMENTO
		
		base.SaveMemento();
	}
}

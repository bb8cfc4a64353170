using UnityEngine;

/// <summary>
/// There is no target field. The inherited constantForce property is read on every save and load.
/// </summary>
[AddComponentMenu("Persistency/Memento/Constant Force Memento"), RequireComponent(typeof(ConstantForce))]
public class ConstantForceMemento : Memento 
{
    // MEMENTO
    Vector3 mementoForce;
    Vector3 mementoRelativeForce;
    Vector3 mementoRelativeTorque;
    Vector3 mementoTorque;
    
    // END MEMENTO

	public ConstantForceMemento() { }

	public override void Awake ()
	{
		base.Awake ();
	}

	public override void SaveMemento ()
	{
        // Base runs before the null check, so the active state and transform are still saved when
        // the ConstantForce is gone.
        base.SaveMemento();

        // This component was removed, so we can't memento.
        if (constantForce == null) return;

        // MEMENTO

        mementoForce = constantForce.force;
        mementoRelativeForce = constantForce.relativeForce;
        mementoRelativeTorque = constantForce.relativeTorque;
        mementoTorque = constantForce.torque;

        // END MEMENTO
        
    }

	public override void LoadMemento ()
	{
        // Same order as saving: the transform is restored even if the ConstantForce has been
        // removed.
        base.LoadMemento();

        // This component was removed, so we can't unmemento.
        if (constantForce == null) return;


        // MEMENTO

        constantForce.force = mementoForce;
        constantForce.relativeForce = mementoRelativeForce;
        constantForce.relativeTorque = mementoRelativeTorque;
        constantForce.torque = mementoTorque;

        // END MEMENTO

    }
}

/*
 * Mirrors the trigger object and target component of the sibling ActivateIfNotActive into private
 * fields, so the base Memento save and load can carry them. SaveMemento copies them before calling
 * the base method, and LoadMemento writes them back only after the base method has run.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Activate If Not Active Memento")]
[RequireComponent(typeof(ActivateIfNotActive))]
public class ActivateIfNotActiveMemento : Memento {
	
	private ActivateIfNotActive target;
	
	private GameObject triggerObject;
	private MonoBehaviour targetComponent;
	
	public override void Awake ()
	{
		target = GetComponent( typeof( ActivateIfNotActive ) ) as ActivateIfNotActive;
		base.Awake();
	}
	
	public override void Start ()
	{
		base.Start();
	}
	
	public override void LoadMemento()
	{
		base.LoadMemento();
		target.TriggerObject = triggerObject;
		target.TargetComponent = targetComponent;
	}
	
	public override void SaveMemento()
	{
		triggerObject = target.TriggerObject;
		targetComponent = target.TargetComponent;
		base.SaveMemento();
	}
}

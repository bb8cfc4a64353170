/*
 * Saves and restores a Trigger_ToggleRenderer's targetObjects array and its activate and
 * deactivate flags. On save the array is copied element by element into a new one. On load the
 * elements are written back into the target's existing array, limited by the target's length.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_ToggleRenderer))]
[AddComponentMenu("Persistency/Memento/Trigger Toggle Renderer Memento")]
public class Trigger_ToggleRendererMemento : Memento 
{
	Trigger_ToggleRenderer	target;
	GameObject[]	targetObjects;
	bool			activateOnEnter;
	bool			deactvateOnExit;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_ToggleRenderer)) as Trigger_ToggleRenderer;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		for(int i = 0; i < target.targetObjects.Length; i++)
		{
			target.targetObjects[i] = targetObjects[i];
		}
		target.activateOnEnter = activateOnEnter;
		target.deactvateOnExit = deactvateOnExit;
	}
	
	public override void SaveMemento ()
	{
		activateOnEnter = target.activateOnEnter;
		deactvateOnExit = target.deactvateOnExit;
		targetObjects = new GameObject[target.targetObjects.Length];
		for(int i = 0; i < target.targetObjects.Length; i++)
		{
			targetObjects[i] = target.targetObjects[i];
		}
		base.SaveMemento ();
	}
}

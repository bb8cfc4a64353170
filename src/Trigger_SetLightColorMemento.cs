/*
 * Captures a Trigger_SetLightColor's trigger object, target light, ship-trigger and enter/exit
 * flags, the color it applies and its stored original color, then assigns them back on load.
 * Values are read before the base save and written after the base load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Set Light Color Memento Memento")]
[RequireComponent(typeof(Trigger_SetLightColor))]
public class Trigger_SetLightColorMemento : Memento 
{
	Trigger_SetLightColor target;
	GameObject	triggerObject;
	Light		targetLight;
	bool		triggerByShip;
	bool		activateOnEnter;
	bool		deactvateOnExit;
	Color		lightColor;
	Color 		originalColor;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_SetLightColor)) as Trigger_SetLightColor;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.triggerObject = triggerObject;
		target.targetLight = targetLight;
		target.triggerByShip = triggerByShip;
		target.activateOnEnter = activateOnEnter;
		target.deactvateOnExit = deactvateOnExit;
		target.lightColor = lightColor;
		// Only the target's fields change here; this memento never sets the Light's color itself.
		target.originalColor = originalColor;		
	}
	
	public override void SaveMemento ()
	{
		triggerObject = target.triggerObject;
		targetLight = target.targetLight;
		triggerByShip = target.triggerByShip;
		activateOnEnter = target.activateOnEnter;
		deactvateOnExit = target.deactvateOnExit;
		lightColor = target.lightColor;
		originalColor = target.originalColor;
		base.SaveMemento ();
	}
}

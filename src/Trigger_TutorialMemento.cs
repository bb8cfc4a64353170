/*
 * Saves and restores a Trigger_Tutorial's message, size, offsets, style, widgets, background,
 * timer, tContainer and usage state. It also records whether the target was the static
 * Trigger_Tutorial.current. Save stores a reference in current only when the target is the active
 * one. Load sets the static only in that case, so loading a snapshot of an inactive trigger leaves
 * whichever tutorial is current unchanged.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Trigger Tutorial Memento")]
[RequireComponent(typeof(Trigger_Tutorial))]
public class Trigger_TutorialMemento : Memento 
{
	internal Trigger_Tutorial	target;
	string		message;
	float		width;
	float		height;
	
	float		xOffset;
	float		yOffset;
	
	GUIStyle	style;
	Trigger_Tutorial current;
	EvtCenterWidgets center;
	EvtColor background;
	
	float	timer;
	ValueTransformer tContainer;
	
	bool useOnlyOnce;
	bool isUsed;
	int counter;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_Tutorial)) as Trigger_Tutorial;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.message = message;
		target.width = width;
		target.height = height;
		target.xOffset = xOffset;
		target.yOffset = yOffset;
		target.style = style;
		target.center = center;
		target.background = background;
		target.timer = timer;
		target.tContainer = tContainer;
		target.useOnlyOnce = useOnlyOnce;
		target.isUsed = isUsed;
		target.counter = counter;
		
		// A null current means this target was not active at save time. The static is not cleared
		// then.
		if ( current != null )
			Trigger_Tutorial.current = current;

	}
	
	public override void SaveMemento ()
	{
		message = target.message;
		width = target.width;
		height = target.height;
		xOffset = target.xOffset;
		yOffset = target.yOffset;
		style = target.style;
		center = target.center;
		background = target.background;
		timer = target.timer;
		tContainer = target.tContainer;
		useOnlyOnce = target.useOnlyOnce;
		isUsed = target.isUsed;
		counter = target.counter;
		
		if (Trigger_Tutorial.current == target)
			current = Trigger_Tutorial.current;
		else
			current = null;
		
		base.SaveMemento ();
	}
}

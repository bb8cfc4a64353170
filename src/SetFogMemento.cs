/*
 * Copies a SetFog component's fade fields (new, old and current colour, fade flag, counter and
 * speed) into private fields on save and back on load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Set Fog Memento")]
[RequireComponent (typeof (SetFog))]
public class SetFogMemento : Memento
{
	SetFog target;
	
	public override void Awake ()
	{
		target = GetComponent (typeof(SetFog)) as SetFog;
		base.Awake ();
	}
	
	#region SetFogMemento
	 
	private Color NewColor;
	 
	private Color OldColor;
	 
	private Color CurrentColor;
	 
	private bool DoFade;
	 
	private float FadeCounter;
	 
	private float FadeSpeed;
	#endregion
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		
		// When no SetFog was found, neither direction touches these fields, but the base load and
		// save still run.
		if (target != null)
		{
			target.NewColor = NewColor;
			target.OldColor = OldColor;
			target.CurrentColor = CurrentColor;
			target.DoFade = DoFade;
			target.FadeCounter = FadeCounter;
			target.FadeSpeed = FadeSpeed;
		}
	}
	
	public override void SaveMemento ()
	{
		if (target != null)
		{
			NewColor = target.NewColor;
			OldColor = target.OldColor;
			CurrentColor = target.CurrentColor;
			DoFade = target.DoFade;
			FadeCounter = target.FadeCounter;
			FadeSpeed = target.FadeSpeed;
		}
		base.SaveMemento ();
	}
}

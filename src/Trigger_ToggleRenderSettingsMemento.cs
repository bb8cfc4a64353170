/*
 * Captures the fog and ambient light colors a Trigger_ToggleRenderSettings holds, new, old and
 * current for each, together with its fade flag, counter and speed. Because the current colors and
 * FadeCounter are stored too, a load restores the target's in-progress values and not just its
 * settings. Only the target's fields are assigned; RenderSettings itself is not touched here.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_ToggleRenderSettings))]
[AddComponentMenu("Persistency/Memento/Trigger Toggle Render Settings Memento")]
public class Trigger_ToggleRenderSettingsMemento : Memento 
{
	Trigger_ToggleRenderSettings	target;
	Color	NewFogColor;
	Color	OldFogColor;
	Color	CurrentFogColor;	
	Color	NewAmbientLightColor;
	Color	OldAmbientLightColor;
	Color	CurrentAmbientLightColor;
	bool	DoFade;
	float	FadeCounter;
	float 	FadeSpeed;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_ToggleRenderSettings)) as Trigger_ToggleRenderSettings;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.NewFogColor = NewFogColor;
		target.OldFogColor = OldFogColor;
		target.CurrentFogColor = CurrentFogColor;
		target.NewAmbientLightColor = NewAmbientLightColor;
		target.OldAmbientLightColor = OldAmbientLightColor;
		target.CurrentAmbientLightColor = CurrentAmbientLightColor;
		target.DoFade = DoFade;
		target.FadeCounter = FadeCounter;
		target.FadeSpeed = FadeSpeed;
	}
	
	public override void SaveMemento ()
	{
		NewFogColor = target.NewFogColor;
		OldFogColor = target.OldFogColor;
		CurrentFogColor = target.CurrentFogColor;
		NewAmbientLightColor = target.NewAmbientLightColor;
		OldAmbientLightColor = target.OldAmbientLightColor;
		CurrentAmbientLightColor = target.CurrentAmbientLightColor;
		DoFade = target.DoFade;
		FadeCounter = target.FadeCounter;
		FadeSpeed = target.FadeSpeed;
		base.SaveMemento ();
	}
}

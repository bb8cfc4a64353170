/*
 * Captures the scene-wide RenderSettings fog, ambient light, skybox, halo and flare values on save
 * and writes them back on load. RenderSettings is static, so this memento needs no target
 * component.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Render Settings Memento")]
public class RenderSettingsMemento : Memento
{
	public RenderSettingsMemento ()
	{
	}
	
	#region Memento variables
	 
	private bool fog;
	 
	private Color fogColor;
	 
	private float fogDensity;
	 
	private Color ambientLight;
	 
	private Material skybox;
	 
	private float haloStrength;
	 
	private float flareStrength;
	#endregion
	
	/// <summary>
	/// Mirrors CopyFromRenderSettings. Both methods must list the same fields, or a value that one
	/// of them saves is lost by the other.
	/// </summary>
	void CopyToRenderSettings ()
	{
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.skybox = skybox;
		RenderSettings.haloStrength = haloStrength;
		RenderSettings.flareStrength = flareStrength;
	}
	
	void CopyFromRenderSettings ()
	{
		fog = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogDensity = RenderSettings.fogDensity;
		ambientLight = RenderSettings.ambientLight;
		skybox = RenderSettings.skybox;
		haloStrength = RenderSettings.haloStrength;
		flareStrength = RenderSettings.flareStrength;
	}
	
	public override void Awake ()
	{
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		CopyToRenderSettings ();
	}
	
	/// <summary>
	/// The live settings are read before base.SaveMemento runs.
	/// </summary>
	public override void SaveMemento ()
	{
		CopyFromRenderSettings ();
		base.SaveMemento ();
	}
}

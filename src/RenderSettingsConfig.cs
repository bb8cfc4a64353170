using UnityEngine;

/// <summary>
/// A scene's render settings (fog, ambient light, skybox, halo and flares), set in the inspector and
/// applied to RenderSettings with CopyToRenderSettings.
/// </summary>
[System.Serializable]
public class RenderSettingsConfig
{
	public bool fog;
	public Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public float fogDensity = 0.01f;
	public Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1.0f);
	public Material skybox;
	public float haloStrength = 0.5f;
	public float flareStrength = 1.0f;

	public void CopyToRenderSettings()
	{
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.skybox = skybox;
		RenderSettings.haloStrength = haloStrength;
		RenderSettings.flareStrength = flareStrength;
	}
}

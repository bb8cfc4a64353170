using UnityEngine;

/// <summary>
/// When the ship enters the trigger, fades the fog colour and the ambient light to NewFogColor and
/// NewAmbientLightColor; the next time it enters, fades them back (as SetFog does for the fog alone).
/// </summary>
[AddComponentMenu("Triggers/Toggle Render Settings")]
public class Trigger_ToggleRenderSettings : MonoBehaviour
{
	public Color				NewFogColor;					/// The fog colour to fade to.
	public Color				NewAmbientLightColor;			/// The ambient light to fade to.
	public float				FadeSpeed = 1;					/// Fades per second.

	internal Color				OldFogColor;					/// The fog colour faded from.
	internal Color				CurrentFogColor;				/// The fog colour now.
	internal Color				OldAmbientLightColor;			/// The ambient light faded from.
	internal Color				CurrentAmbientLightColor;		/// The ambient light now.
	internal bool				DoFade;							/// Is a fade running.
	internal float				FadeCounter;					/// How far the fade is, 0 to 1.

	private void Start ()
	{
		OldFogColor = RenderSettings.fogColor;
		CurrentFogColor = OldFogColor;
		OldAmbientLightColor = RenderSettings.ambientLight;
		CurrentAmbientLightColor = OldAmbientLightColor;
	}

	private void Update ()
	{
		if (!DoFade)
		{
			return;
		}
		if (FadeCounter < 1)
		{
			FadeCounter += Time.deltaTime * FadeSpeed;
			CurrentFogColor = Color.Lerp(OldFogColor, NewFogColor, FadeCounter);
			CurrentAmbientLightColor = Color.Lerp(OldAmbientLightColor, NewAmbientLightColor, FadeCounter);
			RenderSettings.fogColor = CurrentFogColor;
			RenderSettings.ambientLight = CurrentAmbientLightColor;
		}
		else
		{
			// done: the next fade goes back
			DoFade = false;
			FadeCounter = 0;
			NewFogColor = OldFogColor;
			OldFogColor = CurrentFogColor;
			NewAmbientLightColor = OldAmbientLightColor;
			OldAmbientLightColor = CurrentAmbientLightColor;
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		if (other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null)
		{
			DoFade = true;
		}
	}
}

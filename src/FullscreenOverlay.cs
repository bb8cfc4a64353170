using UnityEngine;

/// <summary>
/// Full screen glow/flash camera effect for the level start and goal transitions, after the Standard
/// Assets glow: the image is downsampled, blurred blurIterations times by blurSpread and added back
/// with glowIntensity; factor blends the overlay in (0 = none, 1 = full). Nothing in this build draws
/// image effects, so the component holds its settings only.
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/Fullscreen Overlay")]
public class FullscreenOverlay : MonoBehaviour
{
	public float factor = 1.0f;
	public float glowIntensity = 1.5f;
	public int blurIterations = 3;
	public float blurSpread = 0.7f;
	public Shader downsampleShader;
}

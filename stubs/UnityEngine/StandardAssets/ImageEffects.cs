// Stand-in for Unity's Standard Assets image effects (ImageEffectBase, MotionBlur, BlurEffect): camera
// post-processing that the stand-in's renderer does not draw; the components keep their settings. See README.
using UnityEngine;

/// <summary>Base of the image effects: the shader that draws the effect.</summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
}

/// <summary>Blends each frame with the previous ones.</summary>
[AddComponentMenu("Image Effects/Motion Blur")]
public class MotionBlur : ImageEffectBase
{
    public float blurAmount = 0.8f;
    public bool extraBlur = false;
}

/// <summary>Blurs the camera's image.</summary>
[AddComponentMenu("Image Effects/Blur")]
public class BlurEffect : MonoBehaviour
{
    public int iterations = 3;
    public float blurSpread = 0.6f;
}

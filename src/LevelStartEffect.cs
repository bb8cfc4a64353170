/*
 * Plays a level intro through this object's own camera. It hides the GUI and blocks pausing, pod
 * resets and thrusters, then starts three coroutines together: a camera move, a fading glow
 * overlay and a fading motion blur. Each coroutine sets its own completion flag, and
 * WaitForComplete polls all three every frame. Once all three are set, it resets the game timer
 * and restores the GUI, pausing and resets.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Miscellaneous/Level Start Effect")]
public class LevelStartEffect : MonoBehaviour
{
    private bool blurComplete = false;
    private bool flashComplete = false;
    private bool cameraComplete = false;

    public Shader downsampleShader;
    public Shader motionblurShader;

    public Transform cameraTransform;

    public float blurDuration = 0.5f;
    public float glowFactor = 1.0f;
    public float glowFactorDuration = 0.5f;
    public float glowIntesity = 5.0f;
    public float glowIntesityDuration = 2.0f;
    public float cameraZoomDuration = 2.0f;

    void Awake()
    {
        RepairPod.AllowReset = false;
        Thruster.Disabled = true;
    }

    void Start()
    {
        Thruster.Disabled = true;
        PlayEffect();
    }

    void PlayEffect()
    {
        IngameGui.Show = false;
        PauseMenu.AllowPause = false;

        // The scene camera is switched off while this one renders the intro, and ZoomCamera
        // switches both back when its move ends.
        Camera orgCamera = FindCamera();
        orgCamera.enabled = false;
        camera.enabled = true;

        // This camera starts at cameraTransform's pose and is eased onto the scene camera's pose.
        StartCoroutine(ZoomCamera(cameraZoomDuration, orgCamera, cameraTransform, camera.transform));

        StartCoroutine(StartFlash());
        StartCoroutine(StartBlur());

        StartCoroutine(WaitForComplete());
    }

    IEnumerator WaitForComplete()
    {
        while (!this.blurComplete || !this.flashComplete || !this.cameraComplete)
        {
            yield return 0;
        }

        GameTimer.Reset();
        IngameGui.Show = true;
        PauseMenu.AllowPause = true;
        RepairPod.AllowReset = true;
    }

    IEnumerator StartBlur()
    {
        this.blurComplete = false;

        var blur = gameObject.AddComponent(typeof(MotionBlur)) as MotionBlur;
        blur.blurAmount = 1.0f;
        blur.shader = this.motionblurShader;

        yield return StartCoroutine(CoHelper.LerpMember(1.0f, 0.0f, blurDuration, blur, "blurAmount"));
        Destroy(blur);
        this.blurComplete = true;
    }

    IEnumerator StartFlash()
    {
        this.flashComplete = false;

        var flash = gameObject.AddComponent(typeof(FullscreenOverlay)) as FullscreenOverlay;
        flash.factor = glowFactor;
        flash.blurIterations = 5;
        flash.glowIntensity = glowIntesity;
        flash.blurSpread = 1.0f;
        flash.downsampleShader = this.downsampleShader;

        // Each yield waits for its fade to finish, so the two fades run in turn. The overlay
        // therefore lasts glowFactorDuration plus glowIntesityDuration, which is 2.5 seconds with
        // the defaults.
        yield return StartCoroutine(CoHelper.LerpMember(glowFactor, 0.0f, glowFactorDuration, flash, "factor"));
        yield return StartCoroutine(CoHelper.LerpMember(glowIntesity, 0.0f, glowIntesityDuration, flash, "glowIntensity"));
        Destroy(flash);
        this.flashComplete = true;
    }

    IEnumerator ZoomCamera(float duration, Camera tweenCamera, Transform from, Transform to)
    {
        float counter = 0;

        // The start pose is copied once, while the target pose is read from tweenCamera every
        // frame.
        Vector3 fromDistance = from.position;
        Quaternion fromAngle = from.rotation;

        while (counter < duration)
        {
            Thruster.Disabled = true;
            counter += Time.deltaTime;

            var f = Mathf.Clamp01(counter / duration);
            // This is cosine easing: f = 0.25 gives (1 - cos(π/4)) / 2 ≈ 0.15 and f = 0.5 gives
            // 0.5, so the move starts and ends slowly.
            var cosf = Mathf.Clamp01((1 - Mathf.Cos(f * Mathf.PI)) / 2);

            to.transform.position = Vector3.Lerp(fromDistance, tweenCamera.transform.position, cosf);
            to.transform.rotation = Quaternion.Lerp(fromAngle, tweenCamera.transform.rotation, cosf);

            yield return 0;
        }
        tweenCamera.enabled = true;
        camera.enabled = false;
        this.cameraComplete = true;
    }

    private Camera FindCamera()
    {
        Camera mainCamera = null;

        // Prefers the main camera, then the current fixed-camera trigger's ghost camera; with
        // neither, it logs an error and returns null.
        if (Camera.mainCamera != null)
        {
            mainCamera = Camera.mainCamera;
        }
        else if (FixedCameraTrigger.Current != null)
        {
            mainCamera = FixedCameraTrigger.Current.ghostCamera;
        }
        else
        {
            Debug.LogError("Found no suitable camera to apply transition effects to.", this);
        }

        return mainCamera;
    }
}

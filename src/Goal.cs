/*
 * Runs the level-end sequence when a ship's rigidbody enters this trigger. It records completion
 * in the profiles, blocks pausing, thrust and repair resets, then starts several coroutines in the
 * same frame. These blur the screen, add a delayed glow, move the camera to an anchor and then
 * spin it toward the goal, pull the ship to the goal centre and fade all sounds. Finally the
 * sequence shows a results screen, or a demo end scene. Each timing field counts from the moment
 * of entry, and the activated flag makes the sequence run only once.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Gameplay/Goal")]
public class Goal : MonoBehaviour
{
	/// <summary>
	/// Set on the first ship entry so that later entries neither record completion again nor start
	/// a second set of coroutines.
	/// </summary>
	private bool activated = false;

	public bool vr;
    public Sound sound;
    public Shader downsampleShader;
    public Shader motionblurShader;
    public Transform cameraTransform;
    /// <summary>
    /// Values are in seconds. Each coroutine waits from the trigger frame independently, so with
    /// the defaults the results appear 5 s after entry, whatever the other effects are doing.
    /// </summary>
    public float cameraPreWait = 0.25f;
    public float cameraPositionDuration = 1f;
    public float cameraPostWait = 0.25f;
    public float cameraZoomDuration = 2f;
    public float cameraRotationSpeed = 2f;
    public float blurPreWait = 0.1f;
    public float blurDuration = 0.5f;
    public float musicFadeDuration = 0.5f;
    public float glowPreWait = 2f;
    public float glowFactor = 1f;
    public float glowFactorDuration = 0.5f;
    public float glowIntesity = 5f;
    public float glowIntesityDuration = 2f;
    public float suckInShipDuration = 1f;
    public float waitForLevelLoadFromStart = 5f;
    public float waitForMusicFadeFromStart = 2f;


	private void Start()
	{
        // Profiles are initialized here, before OnTriggerEnter can record any completion.
        Profiles.Initialize();
		EnsureTransformExists();
		if (vr && LevelMetaData.CurrentVRData != null)
		{
			// Achievement values are reset at level start, before the ship can reach the goal.
			LevelMetaData.CurrentVRData.ResetAchievementValues();
		}
	}

    private void EnsureTransformExists()
    {
        if (cameraTransform == null)
        {
            Debug.LogWarning("Goal Camera Transform is not set yet!", this);
            // The fallback anchor sits 10 units back on the goal's local z axis and is parented to
            // the goal. Rotate and Zoom both read cameraTransform.
            GameObject newAnchor = new GameObject("[Temporary] Camera Position");
            newAnchor.transform.parent = transform;
            newAnchor.transform.localPosition = new Vector3(0f, 0f, -10f);
            cameraTransform = newAnchor.transform;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The component is looked up on the rigidbody's object rather than on the hit collider, so
        // any collider belonging to the ship's body counts.
        var ship = other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
        if (ship != null && !activated)
        {
            // The next campaign level is the following build index; for example, finishing index 3
            // unlocks index 4.
            var nextLevelNumber = Application.loadedLevel + 1;
            PauseMenu.AllowPause = false;
            GameTimer.Pause();
            bool completedForFirstTime;

            // There are three recording paths. VR without VR metadata is a custom level keyed by
            // scene name. VR with metadata is keyed by mission ID after the achievement check.
            // Anything else is a campaign level keyed by build index.
            if (vr && LevelMetaData.CurrentVRData == null)
			{
				completedForFirstTime = Profiles.CompletedCustomVRLevel(LevelMetaData.CurrentMissionData.SceneName, GameTimer.ToTimeSpan());
			}
			else if (vr)
			{
				SetVRAchievementValues();
				completedForFirstTime = Profiles.CompletedVRLevel(LevelMetaData.CurrentMissionData.MissionID, GameTimer.ToTimeSpan());
			}
			else
			{
			    // This is read before CompletedCampainLevel marks the level; in the other order it
			    // would always be false.
			    completedForFirstTime = !Profiles.IsCampainLevelCompleted(Application.loadedLevel);
                Profiles.CompletedCampainLevel(Application.loadedLevel, GameTimer.ToTimeSpan());
                Profiles.UnlockLevel(nextLevelNumber);
			}

            IngameGui.Show = false;
            Thruster.Disabled = true;
            // The body is made kinematic so physics does not fight SuckInShip, which sets the
            // position directly.
            other.attachedRigidbody.isKinematic = true;
            activated = true;
            RepairPod.AllowReset = false;

            StartCoroutine(Blur());
            StartCoroutine(Flash());
            StartCoroutine(Rotate());
            StartCoroutine(SuckInShip(other.attachedRigidbody.gameObject, suckInShipDuration));
            if (vr)
			{
				StartCoroutine(NextVRLevel(ship, completedForFirstTime));
			}
			else
			{
				StartCoroutine(NextCampainLevel(ship, Application.loadedLevel, nextLevelNumber, completedForFirstTime));
			}
            StartCoroutine(FadeMusic());
        }
    }

	private void SetVRAchievementValues()
	{
		var data = LevelMetaData.CurrentVRData;
		bool save = false;
		// Only mission ID 7 finished without a wall hit sets this flag. The cloud save happens
		// only when a flag changed.
		if (data.MissionID == 7 && !data.HitWall)
		{
			Profiles.SelectedProfile.NoWallHitVR8 = true;
			save = true;
		}
		
		if (save)
		{
			Profiles.CloudSaveAllProfiles();
		}
	}

    private IEnumerator FadeMusic()
    {
        // Sounds keep playing for waitForMusicFadeFromStart (2 s by default) after entry.
        yield return new WaitForSeconds(waitForMusicFadeFromStart);
        Sound gameMusic = GameObject.Find("Music").GetComponent(typeof(Sound)) as Sound;
        foreach (Sound sound in GameObject.FindObjectsOfType(typeof(Sound)))
        {
            StartCoroutine(CoHelper.LerpMember(sound.MaxVolume, 0f, musicFadeDuration, sound, "MaxVolume"));
        }

        if (sound != null)
        {
            sound.Play();
        }
        // Yielding on the music fade keeps this coroutine alive until the music reaches zero.
        yield return StartCoroutine(CoHelper.LerpMember(gameMusic.MaxVolume, 0f, musicFadeDuration, gameMusic, "MaxVolume"));
    }

    private IEnumerator SuckInShip(GameObject gameObject, float duration)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float remap = Mathf.Clamp01(elapsed / duration);
            // Each frame lerps from the current position with a growing t, so the pull
            // accelerates. Once elapsed reaches duration, t is 1 and the ship lands exactly on the
            // goal.
            gameObject.rigidbody.position = Vector3.Lerp(gameObject.rigidbody.position, transform.position, remap);
            yield return null;
        }
    }

    private IEnumerator NextCampainLevel(ShipIdentifier ship, int completedLevel, int nextLevel, bool completedForFirstTime)
    {
		yield return new WaitForSeconds(waitForLevelLoadFromStart);

		// In demo builds, finishing build index 4 plays the end movie instead of the results
		// screen.
		if (Demo.IsDemo && completedLevel == 4)
		{
            Application.LoadLevel("DemoEndMovie");
		}
		else
		{
			VRResultsScreen.ShowResultsCampaign(ship.Blueprint, completedLevel, nextLevel, IngameGui.CollectedParts, IngameGui.TotalParts, GameTimer.ToTimeSpan(), completedForFirstTime);
		}
    }

	private IEnumerator NextVRLevel(ShipIdentifier ship, bool completedForFirstTime)
	{
		yield return new WaitForSeconds(waitForLevelLoadFromStart);
		VRResultsScreen.ShowResultsVR(ship.Blueprint, GameTimer.ToTimeSpan(), completedForFirstTime);
	}

    private IEnumerator Blur()
    {
        yield return new WaitForSeconds(blurPreWait);
        var camera = FindCamera();
        GameObject go = camera.gameObject;
        var motionBlur = go.AddComponent(typeof(MotionBlur)) as MotionBlur;
        // The blur starts at zero so it fades in rather than appearing suddenly.
        motionBlur.blurAmount = 0f;
        motionBlur.shader = motionblurShader;
        yield return StartCoroutine(CoHelper.LerpMember(0f, 1f, blurDuration, motionBlur, "blurAmount"));
    }

    private IEnumerator Flash()
    {
        var camera = FindCamera();
        GameObject go = camera.gameObject;
        // The overlay is added straight away with factor and intensity at zero, so it stays
        // invisible through glowPreWait.
        FullscreenOverlay glow = go.AddComponent(typeof(FullscreenOverlay)) as FullscreenOverlay;
        glow.factor = 0f;
        glow.blurIterations = 5;
        glow.glowIntensity = 0f;
        glow.blurSpread = 1f;
        glow.downsampleShader = downsampleShader;
        yield return new WaitForSeconds(glowPreWait);
        // Factor and intensity are lerped one after the other. With the defaults, the glow begins
        // 2 s after entry and is full at 2 + 0.5 + 2 = 4.5 s.
        yield return StartCoroutine(CoHelper.LerpMember(0f, glowFactor, glowFactorDuration, glow, "factor"));
        yield return StartCoroutine(CoHelper.LerpMember(0f, glowIntesity, glowIntesityDuration, glow, "glowIntensity"));
    }

    private IEnumerator Rotate()
    {
        var camera = FindCamera();
        // The anchor is turned to face the goal, so Zoom ends with the camera looking at it.
        cameraTransform.transform.LookAt(transform);
        yield return new WaitForSeconds(cameraPreWait);
        // The follow script is disabled before the zoom so it cannot overwrite the camera pose.
        SmoothCameraFollow.Disabled = true;
        yield return StartCoroutine(Zoom(cameraPositionDuration, camera, camera.transform, cameraTransform));
        yield return new WaitForSeconds(cameraPostWait);
        float rotation = 0f;
        // This loop never exits on its own. The first pass moves the camera to the goal; later
        // passes start and end there, so they only spin. Because rotation accumulates and is
        // applied per frame, the spin speeds up: at speed 2, after 1 s each frame turns 2 degrees.
        while (true)
        {
            float elapsed = 0f;
            float duration = cameraZoomDuration;
            Vector3 start = camera.transform.position;
            Vector3 end = transform.position;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float remapped = Mathf.Clamp01(elapsed / duration);
                // Cosine ease-in-out: remapped 0, 0.5 and 1 give t 0, 0.5 and 1, with slow motion
                // at both ends.
                float t = Mathf.Clamp01((1f - Mathf.Cos(remapped * Mathf.PI)) / 2f);
                camera.transform.position = Vector3.Lerp(start, end, t);
                rotation += Time.deltaTime * cameraRotationSpeed;
                camera.transform.Rotate(Vector3.forward, rotation);
                yield return null;
            }
            yield return null;
        }
    }

    private IEnumerator Zoom(float duration, Camera tweenCamera, Transform from, Transform to)
    {
        float elapsed = 0f;
        Vector3 startPosition = from.position;
        Vector3 endPosition = to.position;
        Quaternion startRotation = from.rotation;
        Quaternion endRotation = to.rotation;
        // A duration of zero or less skips the loop, leaving the camera where it was.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float remapped = Mathf.Clamp01(elapsed / duration);
            float t = Mathf.Clamp01((1f - Mathf.Cos(remapped * Mathf.PI)) / 2f);
            tweenCamera.transform.position = Vector3.Lerp(startPosition, endPosition, t);
            tweenCamera.transform.rotation = Quaternion.Lerp(startRotation, endRotation, t);
            yield return null;
        }
    }

    private Camera FindCamera()
    {
        // Any running fixed-camera animation is stopped first so it does not move the camera
        // during the transition.
        if (FixedCameraTrigger.Current != null)
        {
            FixedCameraTrigger.Current.AbortAnimation();
        }
        if (Camera.mainCamera == null)
        {
            Debug.LogError("Found no suitable camera to apply transition effects to.", this);
        }
        return Camera.mainCamera;
    }
}

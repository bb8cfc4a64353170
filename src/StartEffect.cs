/*
 * Plays the level-start intro that brings the player's ship into the scene, then gives control
 * back to gameplay. Start switches gameplay systems off. With SkipIntro it activates the ship at
 * once. Otherwise it starts three effect coroutines (blur, flash, camera zoom) and one coroutine
 * that prepares the ship. The effect coroutines idle until the preparing coroutine sets
 * shipHidden. On the isLevel1 path, CreateLevel1Ship waits for blurDone, flashDone and zoomDone
 * before calling OnActivateShip. On the other path, RenderShip draws the ship into a texture,
 * shows it on a plane and deactivates the real ship.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Animation))]
public class StartEffect : MonoBehaviour {
	/// <summary>
	/// Layer the ship is moved onto; the preview camera's culling mask 1 &lt;&lt; shipLayer sees
	/// only this layer.
	/// </summary>
	private const int shipLayer = 9;

	/// <summary>
	/// These defaults are used unless isLevel1 is set, in which case StartBlur, StartFlash and
	/// ZoomCamera each read the matching Level1 field instead.
	/// </summary>
	public float BlurDuration = 0.5f;
	public float GlowFactor = 1.0f;
	public float GlowFactorDuration = 0.5f;
	public float GlowIntesity = 5.0f;
	public float GlowIntesityDuration = 2.0f;
	public float CameraZoomDuration = 2.0f;

	public float BlurDurationLevel1 = 0.5f;
	public float GlowFactorLevel1 = 1.0f;
	public float GlowFactorDurationLevel1 = 0.5f;
	public float GlowIntesityLevel1 = 5.0f;
	public float GlowIntesityDurationLevel1 = 2.0f;
	public float CameraZoomDurationLevel1 = 2.0f;

	/// <summary>
	/// Every LateUpdate moves ShipAnimation to shipBounds.center and Portal to shipPosition.
	/// </summary>
	public Transform ShipAnimation;
	public Transform ShipPlaneAnimation;
	public Transform Portal;
	public Transform PortalSphere;
	public Sound StartMusic;

	public SmoothCameraFollow MainCamera;
	public Camera IntroCamera;
	public Transform IntroCameraPositionLevel1;

	public float SpawnEffectZOffset;
	public Texture FadeTexture;
	public Shader DownsampleShader;
	public Shader MotionblurShader;

	public bool SkipIntro;

	/// <summary>
	/// Filled by ShipPreview.RenderShipPreview in RenderShip and set as the main texture of
	/// ShipPlaneAnimation's material.
	/// </summary>
	private RenderTexture shipImage;

	private GameObject ship;
	private Vector3 shipPosition;
	/// <summary>
	/// Only RenderShip assigns this; on the other paths it keeps its default, so its center is the
	/// zero vector.
	/// </summary>
	private Bounds shipBounds;
	private float shipHeightOffset;
	private ShipBlueprint shipBlueprint;
	/// <summary>
	/// StartBlur, StartFlash and ZoomCamera each yield frame by frame until this turns true.
	/// </summary>
	private bool shipHidden;
	/// <summary>
	/// While false, OnGUI covers the screen with FadeTexture.
	/// </summary>
	private bool blurStarted;
	/// <summary>
	/// Completion flags that CreateLevel1Ship polls before activating the ship.
	/// </summary>
	private bool blurDone;
	private bool flashDone;
	private bool zoomDone;

	private bool isLevel1;

	// Used to restore the original layer after rendering the ship model into a texture.
	private Dictionary<GameObject, int> savedLayers;

	/// <summary>
	/// Keeps the components of one spawned effect so that OnStopParticles can later switch its
	/// emission off by name.
	/// </summary>
	private struct ParticleSystem {
		public ParticleEmitter[] Emitters;
		public ParticleAnimator[] Animators;

		public ParticleSystem(ParticleEmitter[] emitters, ParticleAnimator[] animators) {
			Emitters = emitters;
			Animators = animators;
		}
	}

	// A dictionary with all particle systems the level is containing.
	private Dictionary<string, ParticleSystem> particleSystems;

	void Start() {
		// Check if we are on level 1
		isLevel1 = Application.loadedLevel == 2;

		// prepare particle system dictionary
		particleSystems = new Dictionary<string, ParticleSystem>();

		// disable stuff that is irrelevant in the start
		// (when physic things are disabled there is less to calc & less to draw)
		RepairPod.AllowReset = false;
		Thruster.Disabled = true;
		IngameGui.Show = false;
		PauseMenu.AllowPause = false;

		shipHidden = false;
		blurStarted = false;
		blurDone = false;
		flashDone = false;
		zoomDone = false;
		// Setting shipHidden and blurStarted directly suppresses the fade overlay, and no
		// coroutine is started. SetupIntroCamera still runs because it aims MainCamera at the new
		// ship before RemoveIntroCamera enables it.
		if(SkipIntro) {
			shipHidden = true;
			blurStarted = true;
			
			shipPosition = CreateShip();
			
			SetupIntroCamera();
			RemoveIntroCamera();
			
			OnActivateShip();
		}
		else {
			// The start music plays once and is not looped.
			StartMusic.Play();
			StartMusic.ignoreDistance = true;
			StartMusic.AudioSource.loop = false;
			
			// All three effects start now, but each waits until shipHidden is set.
			StartCoroutine(StartBlur());
			StartCoroutine(StartFlash());
			StartCoroutine(ZoomCamera());
			if(isLevel1) {
				StartCoroutine(CreateLevel1Ship());
			}
			else {
				StartCoroutine(RenderShip());
			}
		}
	}

	private IEnumerator CreateLevel1Ship() {
		shipHidden = true;

		shipPosition = CreateShip();

		SetupIntroCamera();

		while(!blurDone || !flashDone || !zoomDone) {
			yield return 0;
		}

		OnActivateShip();
	}

	/// <summary>
	/// Starts this object's animation, builds the ship and points the cameras at it. At the end of
	/// the frame it renders the ship into shipImage and swaps the real ship for a textured plane.
	/// </summary>
	private IEnumerator RenderShip() {
		animation.Play();

		shipPosition = CreateShip();

		SetupIntroCamera();

		yield return new WaitForEndOfFrame();

		// Every renderer under the ship goes onto shipLayer, so the preview camera, which culls
		// everything else and clears to transparent, captures the ship alone.
		ChangeRenderLayer();

		// Render true preview texture.
		var shipCamera = Utility.CreateComponent<Camera>("ShipCamera", transform);
		shipCamera.clearFlags = CameraClearFlags.Color;
		shipCamera.backgroundColor = Color.clear;
		shipCamera.cullingMask = 1 << shipLayer;
		ShipPreview.RenderShipPreview(shipCamera, ship, MainCamera, out shipImage, out shipBounds);
		shipCamera.depth = float.MinValue;
		Destroy(shipCamera.gameObject);

		RestoreRenderLayer();

		// From here the real ship stays inactive until ActivateShip; only the textured plane shows
		// it.
		ship.SetActiveRecursively(false);

		ShipPlaneAnimation.renderer.material.SetTexture("_MainTex", shipImage);
		// Unity's built-in plane is 10 units per side, so dividing by 10 matches the ship's
		// bounds. For example, bounds of 20 by 8 give a scale of (2, 1, 0.8).
		ShipPlaneAnimation.localScale = new Vector3(shipBounds.size.x / 10, 1, shipBounds.size.y / 10);

		// Releases the three waiting effect coroutines.
		shipHidden = true;
	}

	/// <summary>
	/// The intro camera renders while MainCamera is off. MainCamera is snapped straight to its
	/// follow pose for the ship, and ZoomCamera uses that pose as its end point. ship must already
	/// be set by CreateShip.
	/// </summary>
	private void SetupIntroCamera() {
		IntroCamera.enabled = true;
		MainCamera.camera.enabled = false;

		MainCamera.target = ship.transform;
		MainCamera.transform.position = MainCamera.GetWantedPosition();
		MainCamera.transform.rotation = MainCamera.GetWantedRotation();
	}

	private void RemoveIntroCamera() {
		IntroCamera.enabled = false;
		MainCamera.camera.enabled = true;
	}

	/// <summary>
	/// Uses the VR ship when mission data exists, otherwise the campaign ship, and falls back to
	/// the default ship, marked Saved, when neither is set. The returned spawn position becomes
	/// shipPosition, which ActivateShip restores later.
	/// </summary>
	private Vector3 CreateShip() {
		if(LevelMetaData.CurrentMissionData != null) {
			shipBlueprint = ShipBlueprint.CurrentVRShip;
		}
		else {
			shipBlueprint = ShipBlueprint.CurrentCampainShip;
		}

		if(shipBlueprint == null) {
			shipBlueprint = ShipBlueprint.LoadDefaultShip();
			shipBlueprint.Saved = true;
		}

		ship = ShipAssembler.CreateShipForStartEffect(shipBlueprint, transform.position, out shipHeightOffset);
		// Kept kinematic during the intro; ActivateShip turns physics back on as its last step.
		ship.rigidbody.isKinematic = true;

		// Move to a hiding layer.
		ship.layer = shipLayer;

		return ship.transform.position;
	}

	/// <summary>
	/// Records each renderer object's own layer before overwriting it. RestoreRenderLayer must
	/// follow, and every call starts a fresh dictionary.
	/// </summary>
	private void ChangeRenderLayer() {
		savedLayers = new Dictionary<GameObject, int>();
		Renderer[] renderers = ship.GetComponentsInChildren<Renderer>();
		foreach(Renderer render in renderers) {
			savedLayers.Add(render.gameObject, render.gameObject.layer);
			render.gameObject.layer = shipLayer;
		}
	}

	private void RestoreRenderLayer() {
		foreach(KeyValuePair<GameObject, int> savedLayer in savedLayers) {
			savedLayer.Key.layer = savedLayer.Value;
		}
		// Cleared so the dictionary holds no references to the ship's objects between renders.
		savedLayers.Clear();
	}

	/// <summary>
	/// Runs after the frame's Update calls, so the effect objects follow this frame's positions.
	/// </summary>
	private void LateUpdate() {
		SetObjectPositions();
	}

	private void SetObjectPositions() {
		ShipAnimation.position = shipBounds.center;
		Portal.position = shipPosition;
	}

	private void OnGUI() {
		if(!blurStarted) {
			var rect = new Rect(0, 0, Screen.width, Screen.height);
			GUI.DrawTexture(rect, FadeTexture);
		}
	}

	/// <summary>
	/// Animation event handler. It instantiates the object in objectReferenceParameter at
	/// shipPosition, shifted along z by SpawnEffectZOffset, starts every emitter and sets every
	/// animator to autodestruct. With that set, the instance removes itself once its particles have
	/// died out.
	/// </summary>
	private void OnStartParticles(AnimationEvent animationEvent) {
		var system = animationEvent.objectReferenceParameter;
		var pos = new Vector3(shipPosition.x, shipPosition.y, shipPosition.z + SpawnEffectZOffset);
		var go = Instantiate(system, pos, Quaternion.identity) as GameObject;

		var emitters = go.GetComponentsInChildren<ParticleEmitter>();
		var animators = go.GetComponentsInChildren<ParticleAnimator>();
		foreach (var emitter in emitters) {
			emitter.emit = true;
		}
		foreach (var animator in animators) {
			animator.autodestruct = true;
		}

		// A non-empty stringParameter registers the effect for OnStopParticles; reusing a name
		// replaces the earlier entry. Effects with an empty name cannot be stopped by name.
		if(animationEvent.stringParameter != string.Empty) {
			particleSystems[animationEvent.stringParameter] = new ParticleSystem(emitters, animators);
		}
	}

	/// <summary>
	/// Stops emission only, so particles already alive fade out and the animators' autodestruct
	/// then removes the instance. An unregistered name makes the dictionary indexer throw
	/// KeyNotFoundException.
	/// </summary>
	private void OnStopParticles(string systemName) {
		var system = particleSystems[systemName];
		foreach(var emitter in system.Emitters) {
			emitter.emit = false;
		}
	}

	/// <summary>
	/// Undoes the disabling done in Start. The game timer is reset here, so timing counts from the
	/// moment the ship becomes controllable.
	/// </summary>
	private void OnActivateShip() {
		ActivateShip();

		// Enable stuff.
		RepairPod.AllowReset = true;
		Thruster.Disabled = false;
		IngameGui.Show = true;
		PauseMenu.AllowPause = true;

		GameTimer.Reset();

		MusicHandler.StartMusic();
	}

	/// <summary>
	/// The ship is reactivated and returned to its spawn point before the preview plane is hidden,
	/// and physics is enabled only after the ShipIdentifier is configured.
	/// </summary>
	private void ActivateShip() {
		ship.SetActiveRecursively(true);
		ship.transform.position = shipPosition;

		// Hide preview.
		ShipPlaneAnimation.gameObject.active = false;

		// Add identifier.
		var identifier = ship.AddComponent<ShipIdentifier>();
		identifier.Blueprint = shipBlueprint;
		identifier.OffsetY = shipHeightOffset;
		identifier.FollowingCamera = MainCamera;

		ship.rigidbody.isKinematic = false;
	}

	/// <summary>
	/// blurStarted ends the fade overlay. Motion blur on the intro camera is tweened from 1 to 0
	/// over the selected duration and then removed.
	/// </summary>
	private IEnumerator StartBlur() {
		while(!shipHidden) {
			yield return 0;
		}

		blurStarted = true;

		// Attach blur component.
		var blur = IntroCamera.gameObject.AddComponent<MotionBlur>();
		blur.blurAmount = 1.0f;
		blur.shader = MotionblurShader;

		var blurDuration = BlurDuration;
		if (isLevel1) {
			blurDuration = BlurDurationLevel1;
		}

		// Tween blur towards zero.
		yield return StartCoroutine(CoHelper.LerpMember(1.0f, 0.0f, blurDuration, blur, "blurAmount"));

		// Remove blur componment.
		Destroy(blur);

		blurDone = true;
    }

	/// <summary>
	/// The two tweens run one after the other, factor first and then intensity, so with the
	/// defaults the flash lasts 0.5 + 2.0 = 2.5 seconds.
	/// </summary>
	private IEnumerator StartFlash() {
		while(!shipHidden) {
			yield return 0;
		}

		// Attach overlay component.
		var fullscreenOverlay = IntroCamera.gameObject.AddComponent<FullscreenOverlay>();
		var glowFactor = GlowFactor;
		var glowIntesity = GlowIntesity;
		var glowFactorDuration = GlowFactorDuration;
		var glowIntesityDuration = GlowIntesityDuration;
		if (isLevel1) {
			glowFactor = GlowFactorLevel1;
			glowIntesity = GlowIntesityLevel1;
			glowFactorDuration = GlowFactorDurationLevel1;
			glowIntesityDuration = GlowIntesityDurationLevel1;
		}
		fullscreenOverlay.factor = glowFactor;
		fullscreenOverlay.glowIntensity = glowIntesity;
		fullscreenOverlay.blurIterations = 5;
		fullscreenOverlay.blurSpread = 1.0f;
		fullscreenOverlay.downsampleShader = DownsampleShader;

		// Tween overlay factor towards zero.
		yield return StartCoroutine(CoHelper.LerpMember(glowFactor, 0.0f, glowFactorDuration, fullscreenOverlay, "factor"));

		// Tween overlay intensity towards zero.
		yield return StartCoroutine(CoHelper.LerpMember(glowIntesity, 0.0f, glowIntesityDuration, fullscreenOverlay, "glowIntensity"));

		// Remove overlay componment.
		Destroy(fullscreenOverlay);

		flashDone = true;
    }

	/// <summary>
	/// Moves the intro camera from its start pose to MainCamera's pose, reading the target every
	/// frame. On level 1 it starts from IntroCameraPositionLevel1 instead of the camera's current
	/// pose. With a zero duration the loop is skipped and the camera is swapped at once.
	/// </summary>
	private IEnumerator ZoomCamera() {
		while(!shipHidden) {
			yield return 0;
		}

		float elapsedTime = 0.0f;

		var startPosition = IntroCamera.transform.position;
		var startRotation = IntroCamera.transform.rotation;

		var cameraZoomDuration = CameraZoomDuration;
		if (isLevel1)
		{
			cameraZoomDuration = CameraZoomDurationLevel1;
			startPosition = IntroCameraPositionLevel1.position;
			startRotation = IntroCameraPositionLevel1.rotation;
		}

		while(elapsedTime < cameraZoomDuration) {
			elapsedTime += Time.deltaTime;
			float t = Mathf.Clamp01(elapsedTime / cameraZoomDuration);
			// Cosine ease-in-out: a linear t of 0.25 becomes (1 − cos(π/4)) / 2 ≈ 0.146, while 0.5
			// stays 0.5.
			t = Mathf.Clamp01((1.0f - Mathf.Cos(t * Mathf.PI)) / 2);

			IntroCamera.transform.position = Vector3.Lerp(startPosition, MainCamera.transform.position, t);
			IntroCamera.transform.rotation = Quaternion.Lerp(startRotation, MainCamera.transform.rotation, t);

			yield return 0;
		}

		// The intro camera now matches MainCamera's pose, so switching cameras causes no visible
		// jump.
		RemoveIntroCamera();

		zoomDone = true;
    }
}

/*
 * Draws the layers in backgroundMask with a separate motion-blurred camera behind all the others.
 * Start removes those layers from every scene camera and makes each one clear only depth. It then
 * adds a background camera copied from Camera.main, one depth lower and clearing to the skybox.
 * LateUpdate copies the active camera's pose onto it every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class VRBackground : MonoBehaviour {
	public LayerMask backgroundMask;
	public Shader motionBlurShader;

	private Camera backgroundCamera;
	
	private void Start() {
		Utility.EnsureOneInstance<VRBackground>();

		SetupCamera();
    }

	private void SetupCamera() {
		var cameras = GetSceneCameras();
		foreach(var cam in cameras) {
			// Clearing only depth leaves the background camera's image visible underneath.
			cam.cullingMask &= ~backgroundMask;
			cam.clearFlags = CameraClearFlags.Depth;
		}

		// Created after the cameras are gathered, so its own culling mask is not stripped.
		backgroundCamera = CreateBackgroundCamera(Camera.main);
	}

	private Camera CreateBackgroundCamera(Camera camera) {
		Camera result = gameObject.AddComponent<Camera>();
		result.CopyFrom(camera);
		result.clearFlags = CameraClearFlags.Skybox;
		result.cullingMask = backgroundMask;
		// Lower depth makes it render before the camera it was copied from.
		result.depth -= 1;
		result.enabled = camera.enabled;

		MotionBlur blur = result.gameObject.AddComponent<MotionBlur>();
		blur.shader = motionBlurShader;

		return result;
	}

	private static List<Camera> GetSceneCameras() {
		var cameras = FindObjectsOfType(typeof(Camera));
		var result = new List<Camera>(cameras.Length);
		foreach(Camera camera in cameras) {
			result.Add(camera);
		}
		return result;
	}
	
	private void LateUpdate() {
		UpdateCameraPosition();
    }
	
	private void UpdateCameraPosition() {
		Camera cam;
		
		if(FixedCameraTrigger.Current != null) {
			cam = FixedCameraTrigger.Current.ghostCamera;
		}
		else if(Camera.mainCamera != null) {
			cam = Camera.mainCamera;
		}
		else {
			return;
		}
				
		var transform = cam.transform;
		
		backgroundCamera.transform.position = transform.position;
		backgroundCamera.transform.rotation = transform.rotation;
	}
}

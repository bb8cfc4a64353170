/*
 * Hands the view from the main camera to a fixed ghost camera while a ship is inside this trigger,
 * easing there and back. All instances share static state: nextTrigger records the latest trigger
 * a ship entered, currentTrigger the one being shown, and processing lets only one AnimateCamera
 * run at a time. Each instance's Update calls Process once its start delay has passed. The
 * coroutine zooms in, waits while the ship stays, zooms out, then moves on to any queued trigger.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fixed camera trigger.
/// Switches the main camera for a stationary ghost camera
/// when a ship enters the trigger area.
/// </summary>
[AddComponentMenu("Camera/Fixed Camera Trigger")]
public class FixedCameraTrigger : MessageListener
{
	public float zoomInDuration = 1.5f;
	public float zoomOutDuration = 0.75f;
	public Camera mainCamera;
	public Camera ghostCamera;
	/// <summary>
	/// Number of ship colliders now inside; only the first to enter and the last to leave count as
	/// the ship entering or exiting.
	/// </summary>
	private int refCount = 0;
	private Vector3 homePosition;
    private Quaternion homeRotation;
    
    private static FixedCameraTrigger currentTrigger;
	private static FixedCameraTrigger nextTrigger;
    private bool isActive;
    private static bool processing;
    
	private ShipBuilder shipBuilder;
    private float delayTimer;
    private float delayTime = 2f;

	public static FixedCameraTrigger Current
	{
		get { return currentTrigger; }
	}

	/// <summary>
	/// Clears the shared queue and stops the coroutines of every trigger, then restores this
	/// instance's main camera view.
	/// </summary>
	public void AbortAnimation()
	{
		currentTrigger = null;
		nextTrigger = null;
		isActive = false;
		processing = false;
		foreach (FixedCameraTrigger trigger in FindObjectsOfType(typeof(FixedCameraTrigger)))
			trigger.StopAllCoroutines();
		SetCameraActive(ghostCamera, false);
		SetCameraActive(mainCamera, true);
	}
	
	private void Awake()
	{
		base.Awake();
		currentTrigger = null;
		nextTrigger = null;
		processing = false;
	}
	
	private void Start()
	{
		SetDefaultCamera();
		ghostCamera.gameObject.active = true;
		SetCameraActive(ghostCamera, false);
		// Recorded before any animation, because every zoom-in restarts the ghost camera from this
		// pose.
		homePosition = ghostCamera.transform.position;
		homeRotation = ghostCamera.transform.rotation;
		FindShipBuilder();
	}
	
	private void FindShipBuilder()
	{
		shipBuilder = FindObjectOfType(typeof(ShipBuilder)) as ShipBuilder;
	}
	
	private void Update()
	{
        // Processing begins only once delayTime, 2 seconds, has passed since this component
        // started updating.
        if (delayTimer >= delayTime)
        {
            Process();
        }
		
		DelayTimer();
	}
	
	private void DelayTimer()
	{
		if(delayTimer < delayTime)
		{
			delayTimer += Time.deltaTime;
		}
	}
	
	private void RepairPod_CreatingShip()
	{
		refCount = 0;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (ShipEntered(other))
		{
			nextTrigger = this;
            isActive = true;
		}

	}

	private void OnTriggerExit(Collider other)
	{
		if (ShipExited(other))
		{
            isActive = false;
		}
	}

	private void Process()
	{
		// StartCoroutine runs AnimateCamera up to its first yield at once, so processing is
		// already true when the next instance's Update checks it.
		if (!processing)
		{
			if (currentTrigger == null)
			{
				currentTrigger = nextTrigger;
				nextTrigger = null;
			}
			if (currentTrigger != null)
			{
				StartCoroutine(AnimateCamera());
			}
		}
	}

	private IEnumerator AnimateCamera()
	{
		// The loop runs on whichever instance started it but animates the trigger held in
		// currentTrigger, which may be another instance.
		while (currentTrigger != null)
		{
			processing = true;
			FixedCameraTrigger trigger = currentTrigger;
			SetCameraActive(trigger.mainCamera, false);
			SetCameraActive(trigger.ghostCamera, true);
			trigger.ghostCamera.transform.position = trigger.homePosition;
			trigger.ghostCamera.transform.rotation = trigger.homeRotation;
			// Zoom-in tracks the live main camera as its start point, aims at the fixed home pose,
			// and stops early if the ship leaves.
			yield return StartCoroutine(Zoom(trigger, trigger.zoomInDuration, trigger.ghostCamera, trigger.mainCamera.transform,
				trigger.ghostCamera.transform, false, true, true));
			yield return StartCoroutine(Stay(trigger, trigger.ghostCamera.transform.position, trigger.ghostCamera.transform.rotation));
			// Zoom-out starts from the ghost's frozen pose, follows the main camera as it moves,
			// and is not cut short.
			yield return StartCoroutine(Zoom(trigger, trigger.zoomOutDuration, trigger.ghostCamera, trigger.ghostCamera.transform,
				trigger.mainCamera.transform, true, false, false));
			SetCameraActive(trigger.ghostCamera, false);
			SetCameraActive(trigger.mainCamera, true);
			// If no other trigger was entered and the ship has left, the queue is cleared;
			// otherwise the queued trigger, possibly this one again, becomes current, and a null
			// ends the loop.
			if (currentTrigger == nextTrigger && currentTrigger != null && !currentTrigger.isActive)
			{
				currentTrigger = null;
				nextTrigger = null;
			}
			else
			{
				currentTrigger = null;
				currentTrigger = nextTrigger;
				nextTrigger = null;
			}
			processing = false;
		}
	}

	private IEnumerator Stay(FixedCameraTrigger trigger, Vector3 position, Quaternion rotation)
	{
        trigger.ghostCamera.transform.position = position;
        trigger.ghostCamera.transform.rotation = rotation;
        while (trigger.isActive)
        {
            yield return null;
        }

	}

	private IEnumerator Zoom(FixedCameraTrigger trigger, float duration, Camera tweenCamera, 
		Transform from, Transform to, bool freezeFrom, bool freezeTo, bool abortOnLeave)
	{
		float timeSoFar = 0;
		float tLinear = 0f;
		Vector3 fromPosition = from.position;
		Vector3 toPosition = to.position;
		Quaternion fromRotation = from.rotation;
		Quaternion toRotation = to.rotation;
		while (timeSoFar < duration)
		{
			if (abortOnLeave && !trigger.isActive)
			{
				yield break;
			}
			timeSoFar += Time.deltaTime;
			tLinear = Mathf.Clamp01(timeSoFar / duration);
			if (!freezeFrom)
			{
				fromPosition = from.position;
				fromRotation = from.rotation;
			}
			if (!freezeTo)
			{
				toPosition = to.position;
				toRotation = to.rotation;
			}
			// Cosine ease: tLinear 0.25 gives about 0.146 and 0.5 gives 0.5, so motion is slow at
			// both ends.
			float t = Mathf.Clamp01((1f - Mathf.Cos(tLinear * Mathf.PI)) / 2f);
			tweenCamera.transform.position = Vector3.Lerp(fromPosition, toPosition, t);
			tweenCamera.transform.rotation = Quaternion.Lerp(fromRotation, toRotation, t);
			// Holds the tween while build mode is on; timeSoFar gains only one frame's deltaTime
			// afterwards, so the paused time is not counted.
			while (shipBuilder != null && ShipBuilder.InBuildMode)
			{
				yield return null;
			}
			yield return null;
		}
	}

	private bool ShipEntered(Collider other)
	{
        // Post-increment: true only when refCount was 0 before this collider.
        return (IsShip(other) ? (refCount++ == 0) : false);
    }

	private bool ShipExited(Collider other)
	{
		return (IsShip(other) && --refCount == 0);
	}

    private bool IsShip(Collider other)
	{
        return (other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null);
    }
    
    private void SetDefaultCamera()
	{
		if (mainCamera == null)
			mainCamera = Camera.main;
	}

	private static void SetCameraActive(Camera camera, bool active)
	{
		// The AudioListener is switched together with its camera.
		AudioListener listener = camera.GetComponent(typeof(AudioListener)) as AudioListener;
		if (listener != null)
		{
			listener.enabled = active;
		}
		camera.enabled = active;
	}
}

/*
 * A repair station where the ship can be rebuilt. When a ship enters its trigger, the pod becomes
 * the selected last-visited pod with light, particles and sound, and the ship is marked in range.
 * Pressing EnterShipBuilder then pauses the timer, disables the main camera, clones the ship's
 * follow camera, renders a background screenshot and hands control to the ShipBuilder.
 * ConstructShip finishes the cycle: it spawns the new ship, restores the cameras and resumes play.
 */
using UnityEngine;

[RequireComponent(typeof(ResetPoint))]
public class RepairPod : MonoBehaviour {
    private ResetPoint resetPoint;
    /// <summary>
    /// A rebuilt ship appears at the reset point's position plus its Offset, the same spot
    /// ResetPoint marks with its gizmo.
    /// </summary>
    public Vector3 SpawnPosition {
        get { return resetPoint.transform.position + resetPoint.Offset; }
    }

    private ShipIdentifier shipInRange;
    private ShipBuilder shipBuilder;
    private Camera mainCamera;

    private SmoothCameraFollow oldFollowCam;
    public Animation anim;
    public Transform effectPrefab;
    public ParticleEmitter ParticleEffectEmitter;
    public float ParticlePrecache;
    public MeshRenderer SpinningLight;

    private ITutorialScript TutorialScript;
    public ITutorialScript_LanguageSwitcher TutorialScriptLS;

    private static RepairPod lastVisited;

    public static bool ShipInRange;
    /// <summary>
    /// Set when a button press has been handled this frame, so RepairPod and Resetable do not both
    /// act on it. LateUpdate clears it.
    /// </summary>
    public static bool ConsumedInput;

    /// <summary>
    /// Counts ship colliders inside the trigger. Each collider on the ship's rigidbody fires its
    /// own enter and exit, so the ship counts as gone only when this drops to zero.
    /// </summary>
    private int counter;
    public static bool AllowReset = true;

    /// <summary>
    /// Base volume from the scene, kept so each activation scales it by the global sound volume
    /// without compounding.
    /// </summary>
    private float activationVolume;

    void Awake() {
        TutorialScript = TutorialScriptLS;
        lastVisited = null;
        ShipInRange = false;

        resetPoint = GetComponent(typeof (ResetPoint)) as ResetPoint;
        shipBuilder = FindObjectOfType(typeof (ShipBuilder)) as ShipBuilder;
        if (shipBuilder == null) throw new System.Exception("No ship builder in the scene.");
    }

    void Start() {
        // Turn some lights off.
        ParticleEffectEmitter.emit = false;
        SpinningLight.enabled = false;

        activationVolume = audio.volume;
    }

    public void ConstructShip(ShipBlueprint shipBlueprint, SmoothCameraFollow camera) {
        MessageListener.Broadcast("RepairPod_CreatingShip");

        ShipIdentifier id = ShipAssembler.CreateShip(shipBlueprint, SpawnPosition);

        // The follow camera saved when builder mode began is reattached; the temporary clone
        // passed in as camera is destroyed.
        id.FollowingCamera = oldFollowCam;
        oldFollowCam.target = id.transform;

        mainCamera.enabled = true;
        Destroy(camera.gameObject);

        GameTimer.Resume();
        // Counters restart for the new ship, and shipInRange stays null until its colliders fire
        // fresh enter events.
        resetPoint.ResetCounter();
        counter = 0;
        shipInRange = null;
        PauseMenu.AllowPause = true;
    }

    void Update() {
        // Only the selected pod loops its animation; other pods play once and stop.
        anim.wrapMode = this != lastVisited ? WrapMode.Once : WrapMode.Default;

        if (lastVisited == this && !anim.isPlaying) {
            anim.Play();
        }

        // Both the per-pod shipInRange and the static ShipInRange must hold. ConsumedInput stops a
        // press already handled this frame from acting again.
        if (!ShipBuilder.InBuildMode && shipInRange && 
                !PauseMenu.Paused && Input.GetButtonDown("EnterShipBuilder") && ShipInRange && !ConsumedInput) {

            // Turn of the current camera.
            if (Camera.mainCamera != null) {
                mainCamera = Camera.mainCamera;
            } else if (FixedCameraTrigger.Current != null) {
                mainCamera = FixedCameraTrigger.Current.mainCamera;
                FixedCameraTrigger.Current.AbortAnimation();
            } else {
                Debug.LogError("Found no suitable camera to deactivate in repairpod.", this);
            }

            if (mainCamera != null) {

                GameTimer.Pause();
                PauseMenu.AllowPause = false;

                mainCamera.enabled = false;
                // The ship's real follow camera is saved here for ConstructShip; the ship points
                // at the clone in the meantime.
                oldFollowCam = shipInRange.FollowingCamera;

                // Create a new camera
                GameObject go = Instantiate(shipInRange.FollowingCamera.gameObject, shipInRange.FollowingCamera.transform.position, shipInRange.FollowingCamera.transform.rotation) as GameObject;

                go.camera.enabled = true;
                SmoothCameraFollow followCam = go.GetComponent(typeof (SmoothCameraFollow)) as SmoothCameraFollow;
                shipInRange.FollowingCamera = followCam;

                Texture2D screenshot = shipBuilder.RenderBackgroundImage(mainCamera);
                shipBuilder.EnterBuilderMode(this, shipInRange, TutorialScript, screenshot);

                ConsumedInput = true;
            }
        }
    }

    void LateUpdate() {
        ConsumedInput = false;
    }

    void OnTriggerEnter(Collider other) {
        if (other.attachedRigidbody != null) {
            ShipIdentifier id = other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
            if (id != null) {
                shipInRange = id;
                counter++;

                // Select this repairpod
                // First deselect the old repairpod
                if (this != lastVisited) SelectThis();

                // lastVisited is updated only after SelectThis, which still needs the previous pod
                // to switch that pod's light and particles off.
                ShipInRange = true;
                lastVisited = this;
            }
        }
    }

    void SelectThis() {
        if (lastVisited != null) {
            lastVisited.ParticleEffectEmitter.emit = false;
            lastVisited.SpinningLight.enabled = false;
        }

        // With a base volume of 0.8 and a SoundVolume of 0.5, the pod plays at 0.4.
        audio.volume = activationVolume * Sound.SoundVolume;
        audio.Play();
        if (effectPrefab != null) {
            Instantiate(effectPrefab, transform.position, transform.rotation);
        }
        ParticleEffectEmitter.emit = true;
        SpinningLight.enabled = true;
        // Steps the emitter ParticlePrecache seconds ahead in fixed-timestep slices so the effect
        // appears already running. For example, 0.5 s at 0.02 s per step is 25 Simulate calls.
        for (float i = 0; i < ParticlePrecache; i += Time.fixedDeltaTime) ParticleEffectEmitter.Simulate(Time.fixedDeltaTime);
    }

    void OnTriggerExit(Collider other) {
        if (other.attachedRigidbody != null) {
            Component id = other.attachedRigidbody.gameObject.GetComponent(typeof (ShipIdentifier));
            if (id != null) {
                counter--;
                if (counter <= 0) {
                    shipInRange = null;
                    ShipInRange = false;
                }
            }
        }
    }
}

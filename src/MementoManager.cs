/*
 * Keeps a static registry of every Memento and drives saving and loading for all of them at once.
 * On Awake it walks a fixed table of component-to-memento pairings and adds the matching memento
 * to each scene object that has the component but not the memento. Each new memento registers
 * itself and takes its first snapshot in its own Awake. The first Update can then take a full
 * save, which marks every registered memento as restorable. The static LoadMemento and SaveMemento
 * loop over a copy of the registry and then handle gravity and fog density.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Persistency/Memento/Memento Manager")]
public class MementoManager : MonoBehaviour
{
	/// <summary>
	/// Counts Update calls. It is incremented after the startup-save check, so it reads 0 during
	/// the first Update and 1 after it.
	/// </summary>
	internal int frame;
	
	/// <summary>
	/// Makes the startup save run at most once per manager, on the first Update in which
	/// performStartupSave is true.
	/// </summary>
	private bool hasPerformedStartupSave;
	
	/// <summary>
	/// These are the default keys; Start puts them back if either is set to None.
	/// </summary>
	public KeyCode csaveKey = KeyCode.F10;
	public KeyCode cloadKey = KeyCode.F9;
	
	/// <summary>
	/// When false, nothing is saved automatically, so each memento keeps its own restoreOnLoad
	/// value until SaveMemento is called. A load before then destroys every object whose memento
	/// has that value false.
	/// </summary>
	public bool performStartupSave = true;
	
	// GLOBAL STUFF
	static Vector3 gravityMemento;
	/// <summary>
	/// SaveMemento fills these and LoadMemento applies them. Before the first save they hold zero
	/// gravity and zero fog density, and a load would apply those values.
	/// </summary>
	static float fogDensityMemento;

	// This is ugly and has terrible performance, but it should be used on frame_one or immediately after a level loads,
	// so it shouldn't be a huge issue for performance.
	internal static List<Memento> mementos = new List<Memento>();

	public void Awake()
	{
        // The list is static and outlives scene loads, so entries for destroyed objects are
        // dropped first.
        RemoveDeadReferences();
		
        // Every GameObject has a Transform, so each scene object found here gets a plain Memento
        // for its active flag and transform. GetComponent matches subclasses, so an object that
        // already holds any Memento subclass is skipped.
        ApplyMemento(typeof(Transform), typeof(Memento));
        ApplyMemento(typeof(Rigidbody), typeof(RigidBodyMemento));
        ApplyMemento(typeof(ConstantForce), typeof(ConstantForceMemento));
        // Rigidbody appears twice, so objects with a rigidbody get both this and RigidBodyMemento.
        ApplyMemento(typeof(Rigidbody), typeof(VelocityMiniDump));
        ApplyMemento(typeof(Burnable), typeof(BurnableMemento));
        ApplyMemento(typeof(Breakable), typeof(BreakableMemento));
        ApplyMemento(typeof(Snapper), typeof(SnapperMemento));
        ApplyMemento(typeof(SnapArea), typeof(SnapAreaMemento));
        ApplyMemento(typeof(WindArea), typeof(WindAreaMemento));
        ApplyMemento(typeof(ParticleEmitter), typeof(ParticleEmitterMemento));
        ApplyMemento(typeof(LightTriggerByFire), typeof(LightTriggerByFireMemento));
        ApplyMemento(typeof(SetFog), typeof(SetFogMemento));
        ApplyMemento(typeof(IgnoreCollision), typeof(IgnoreCollisionMemento));
        ApplyMemento(typeof(ConfigurableJoint), typeof(ConfigurableJointMemento));
        ApplyMemento(typeof(Spawner), typeof(SpawnerMemento));
        ApplyMemento(typeof(Trigger_ActiveSwitch), typeof(Trigger_ActiveSwitchMemento));
        ApplyMemento(typeof(Trigger_CageBallDoorOpen), typeof(Trigger_CageBallDoorOpenMemento));
        ApplyMemento(typeof(Trigger_CageBallDoorClose), typeof(Trigger_CageBallDoorCloseMemento));
        ApplyMemento(typeof(Trigger_ChangeConstantForce), typeof(Trigger_ChangeConstantForceMemento));
        ApplyMemento(typeof(Trigger_ChangeConstantForceMultiTrigger), typeof(Trigger_ChangeConstantForceMultiTriggerMemento));
        ApplyMemento(typeof(Trigger_ChangeConstantForceShipMass), typeof(Trigger_ChangeConstantForceShipMassMemento));
        ApplyMemento(typeof(Trigger_CollideWithShip), typeof(Trigger_CollideWithShipMemento));
        ApplyMemento(typeof(Trigger_IgnoreCollisionWithShip), typeof(Trigger_IgnoreCollisionWithShipMemento));
        ApplyMemento(typeof(Trigger_Physicalize_MultiTriggerAny), typeof(Trigger_Physicalize_MultiTriggerAnyMemento));
        ApplyMemento(typeof(Trigger_Physicalize_MultiTrigger), typeof(Trigger_Physicalize_MultiTriggerMemento));
        ApplyMemento(typeof(Trigger_Physicalize), typeof(Trigger_PhysicalizeMemento));
        ApplyMemento(typeof(Trigger_PlaySound), typeof(Trigger_PlaySoundMemento));
        ApplyMemento(typeof(Trigger_SetImpactForceThreshold), typeof(Trigger_SetImpactForceThresholdMemento));
        ApplyMemento(typeof(Trigger_SetLightColor), typeof(Trigger_SetLightColorMemento));
        ApplyMemento(typeof(Trigger_SetPositionAndRotation), typeof(Trigger_SetPositionAndRotationMemento));
        ApplyMemento(typeof(Trigger_ShowLargeText), typeof(Trigger_ShowLargeTextMemento));
        ApplyMemento(typeof(Trigger_SpawnCannonAmmo), typeof(Trigger_SpawnCannonAmmoMemento));
        ApplyMemento(typeof(Trigger_SpawnCatapultAmmo), typeof(Trigger_SpawnCatapultAmmoMemento));
        ApplyMemento(typeof(Trigger_SpawnObject), typeof(Trigger_SpawnObjectMemento));
        ApplyMemento(typeof(Trigger_TeleportObject), typeof(Trigger_TeleportObjectMemento));
        ApplyMemento(typeof(Trigger_ToggleRenderer), typeof(Trigger_ToggleRendererMemento));
        ApplyMemento(typeof(Trigger_ToggleRenderSettings), typeof(Trigger_ToggleRenderSettingsMemento));
        ApplyMemento(typeof(Trigger_ToggleWindForce), typeof(Trigger_ToggleWindForceMemento));
        ApplyMemento(typeof(Trigger_Tutorial), typeof(Trigger_TutorialMemento));
        ApplyMemento(typeof(Trigger_UnLock2D), typeof(Trigger_UnLock2DMemento));
        ApplyMemento(typeof(Trigger_UnPhysicalize), typeof(Trigger_UnPhysicalizeMemento));
        ApplyMemento(typeof(Level6_SnapPiece), typeof(Level6_SnapPieceMemento));
        ApplyMemento(typeof(Level6_SnapPiece2), typeof(Level6_SnapPiece2Memento));
        ApplyMemento(typeof(Trigger_Level_11_MassToY), typeof(Trigger_Level_11_MassToYMemento));
        ApplyMemento(typeof(CheckCollision), typeof(CheckCollisionMemento));
        ApplyMemento(typeof(ActivateIfNotActive), typeof(ActivateIfNotActiveMemento));
        ApplyMemento(typeof(PressurePad), typeof(PressurePadMemento));
        ApplyMemento(typeof(TriggerDoor), typeof(TriggerDoorMemento));
	}
	
	/// <summary>
	/// Uses the same pairings as Awake, applied to one object and its children instead of the whole
	/// scene. Both tables hold the same pairs in the same order, so a new pairing must go into both
	/// for scene-wide and per-object setup to match.
	/// </summary>
	public static void ApplyMenentosToObject(GameObject gameObject)
	{
        ApplyMementoToObject(typeof(Transform), typeof(Memento), gameObject);
		ApplyMementoToObject(typeof(Rigidbody), typeof(RigidBodyMemento), gameObject);
		ApplyMementoToObject(typeof(ConstantForce), typeof(ConstantForceMemento), gameObject);
        ApplyMementoToObject(typeof(Rigidbody), typeof(VelocityMiniDump), gameObject);
		ApplyMementoToObject(typeof(Burnable), typeof(BurnableMemento), gameObject);
		ApplyMementoToObject(typeof(Breakable), typeof(BreakableMemento), gameObject);
		ApplyMementoToObject(typeof(Snapper), typeof(SnapperMemento), gameObject);
		ApplyMementoToObject(typeof(SnapArea), typeof(SnapAreaMemento), gameObject);
		ApplyMementoToObject(typeof(WindArea), typeof(WindAreaMemento), gameObject);
		ApplyMementoToObject(typeof(ParticleEmitter), typeof(ParticleEmitterMemento), gameObject);
		ApplyMementoToObject(typeof(LightTriggerByFire), typeof(LightTriggerByFireMemento), gameObject);
		ApplyMementoToObject(typeof(SetFog), typeof(SetFogMemento), gameObject);
		ApplyMementoToObject(typeof(IgnoreCollision), typeof(IgnoreCollisionMemento), gameObject);
		ApplyMementoToObject(typeof(ConfigurableJoint), typeof(ConfigurableJointMemento), gameObject);
		ApplyMementoToObject(typeof(Spawner), typeof(SpawnerMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ActiveSwitch), typeof(Trigger_ActiveSwitchMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_CageBallDoorOpen), typeof(Trigger_CageBallDoorOpenMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_CageBallDoorClose), typeof(Trigger_CageBallDoorCloseMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ChangeConstantForce), typeof(Trigger_ChangeConstantForceMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ChangeConstantForceMultiTrigger), typeof(Trigger_ChangeConstantForceMultiTriggerMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ChangeConstantForceShipMass), typeof(Trigger_ChangeConstantForceShipMassMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_CollideWithShip), typeof(Trigger_CollideWithShipMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_IgnoreCollisionWithShip), typeof(Trigger_IgnoreCollisionWithShipMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_Physicalize_MultiTriggerAny), typeof(Trigger_Physicalize_MultiTriggerAnyMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_Physicalize_MultiTrigger), typeof(Trigger_Physicalize_MultiTriggerMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_Physicalize), typeof(Trigger_PhysicalizeMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_PlaySound), typeof(Trigger_PlaySoundMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_SetImpactForceThreshold), typeof(Trigger_SetImpactForceThresholdMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_SetLightColor), typeof(Trigger_SetLightColorMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_SetPositionAndRotation), typeof(Trigger_SetPositionAndRotationMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ShowLargeText), typeof(Trigger_ShowLargeTextMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_SpawnCannonAmmo), typeof(Trigger_SpawnCannonAmmoMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_SpawnCatapultAmmo), typeof(Trigger_SpawnCatapultAmmoMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_SpawnObject), typeof(Trigger_SpawnObjectMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_TeleportObject), typeof(Trigger_TeleportObjectMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ToggleRenderer), typeof(Trigger_ToggleRendererMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ToggleRenderSettings), typeof(Trigger_ToggleRenderSettingsMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_ToggleWindForce), typeof(Trigger_ToggleWindForceMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_Tutorial), typeof(Trigger_TutorialMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_UnLock2D), typeof(Trigger_UnLock2DMemento), gameObject);
		ApplyMementoToObject(typeof(Trigger_UnPhysicalize), typeof(Trigger_UnPhysicalizeMemento), gameObject);
		ApplyMementoToObject(typeof(Level6_SnapPiece), typeof(Level6_SnapPieceMemento), gameObject);
		ApplyMementoToObject(typeof(Level6_SnapPiece2), typeof(Level6_SnapPiece2Memento), gameObject);
		ApplyMementoToObject(typeof(Trigger_Level_11_MassToY), typeof(Trigger_Level_11_MassToYMemento), gameObject);
		ApplyMementoToObject(typeof(CheckCollision), typeof(CheckCollisionMemento), gameObject);
		ApplyMementoToObject(typeof(ActivateIfNotActive), typeof(ActivateIfNotActiveMemento), gameObject);
		ApplyMementoToObject(typeof(PressurePad), typeof(PressurePadMemento), gameObject);
		ApplyMementoToObject(typeof(TriggerDoor), typeof(TriggerDoorMemento), gameObject);
	}
	
	/// <summary>
	/// Adds one memento type to every GameObject in the hierarchy, the root included, that carries
	/// the given component and lacks that memento.
	/// </summary>
	public static void ApplyMementoToObject(Type component, Type memento, GameObject gameObject)
	{
		// With the default includeInactive of false, components on inactive children are not
		// returned, so those children get no memento from this call.
		Component[] components = gameObject.GetComponentsInChildren(component);
		
		foreach(Component c in components)
		{
			// Skips the object when a memento of this type or a subclass of it is already there,
			// so a repeat call on an unchanged hierarchy adds nothing.
			if(c.gameObject.GetComponent(memento) != null)	continue;
			
			// When the object is active, AddComponent runs the new memento's Awake at once, which
			// registers it and takes its first snapshot.
			c.gameObject.AddComponent(memento);
		}
	}
	
	/// <summary>
	/// Scene-wide counterpart of ApplyMementoToObject used by Awake, with the same duplicate check
	/// and AddComponent but over every scene object of the component type.
	/// </summary>
	void ApplyMemento(Type component, Type memento)
	{
		UnityEngine.Object[] components = FindSceneObjectsOfType(component);
		
		// The foreach casts each element to Component, so the type passed in must be a Component
		// type or the loop throws InvalidCastException.
		foreach(Component c in components)
		{
			if(c.gameObject.GetComponent(memento) != null) continue;
			
			c.gameObject.AddComponent(memento);
		}
	}
	
	public void Start()
	{
		if(csaveKey == KeyCode.None)	csaveKey = KeyCode.F10;
		if(cloadKey == KeyCode.None)	cloadKey = KeyCode.F9;
	}
	
	public void Update()
	{
		// Done in Update so that the Awake and Start of objects present at load have already run
		// and the snapshot records their set-up state. The flag set below keeps it to one save.
		if(performStartupSave && !hasPerformedStartupSave)
		{
			SaveMemento();
			hasPerformedStartupSave = true;
		}
		
		frame++;
	}

	/// <summary>
	/// Predicate for RemoveAll. It returns true for a memento that Unity's overloaded == reports as
	/// destroyed, or for one whose GameObject is gone.
	/// </summary>
	private static bool NullPredicate(Memento memento)
	{
		if (memento == null)
			return true;

		return memento.ShouldRemove();
	}

	private static void RemoveDeadReferences()
	{
		// Remove any references to destroyed objects
		mementos.RemoveAll(NullPredicate);
	}

	public static void LoadMemento()
	{
		RemoveDeadReferences();

		// Loops over a copy because Memento.LoadMemento removes itself from mementos when
		// restoreOnLoad is false, and removing from the list being enumerated would throw
		// InvalidOperationException.
		var mementosCopy = new List<Memento>(mementos.ToArray());
		foreach (var memento in mementosCopy)
		{
			// Sanity check: allows Loader plugins to destroy Prefabs without issue.
			if(memento == null)		continue;

			// A memento that throws is logged and the loop carries on, so one failing object does
			// not stop the rest of the load.
			try
			{
				memento.LoadMemento();
			}
			catch (Exception e) { Debug.LogError(e); }
		}

		// Global values are applied after all objects, using the values from the last SaveMemento.
		Physics.gravity = gravityMemento;
		RenderSettings.fogDensity = fogDensityMemento;
	}
	
	/// <summary>
	/// Takes a fresh snapshot on every registered memento, which also sets restoreOnLoad to true on
	/// each one with a live GameObject, and then captures gravity and fog density.
	/// </summary>
	public static void SaveMemento()
	{
		RemoveDeadReferences();

		// The copy mirrors LoadMemento. There is no try/catch here, so an exception from one
		// memento ends the loop and the global values below are not captured.
		var mementosCopy = new List<Memento>(mementos.ToArray());
		foreach (var memento in mementosCopy)
		{
			// Sanity check: allows Loader plugins to destroy Prefabs without issue.
			if(memento == null)		continue;

			memento.SaveMemento();
		}

		gravityMemento = Physics.gravity;
		fogDensityMemento = RenderSettings.fogDensity;
	}
}

/*
 * Tests level puzzle triggers inside a run of level 3, whose scene is set up by the test to build
 * the adventure frame plus the test's objects. Most puzzles go through ActsAndResets. There each
 * Step names the script lines that make it act and a predicate for whether its target changed,
 * which must read false before entering, true after, false after the Reset key, and true again on
 * a second entry. Triggers fire from OnTriggerEnter, OnTriggerExit or OnParticleCollision messages
 * sent by object name, not from moving bodies. Puzzles that depend on timing, several triggering
 * objects or spawned copies have scenarios of their own.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The puzzle side of a level: each kind of trigger acts when the ship (or the object it waits for) enters it,
    /// the Reset key puts back what it changed, and it acts again after the reset. The puzzles are added to the
    /// level frame of level 3 by a level setup of the test's own, so the memento manager wakes with them.
    /// </summary>
    public class TriggerTests
    {
        /// <summary>One puzzle: the input that makes it act, and whether what it acts on has changed.</summary>
        sealed class Step
        {
            /// <summary>
            /// Script lines for GameRun.Do that make the puzzle act; they may include extra frames.
            /// </summary>
            public string Enter;
            /// <summary>
            /// True once the target shows the change.
            /// </summary>
            public Func<bool> Changed;
            /// <summary>The exit the engine sends as the reset moves the ship out of the trigger, for triggers whose memento keeps only their settings.</summary>
            public string Exit = string.Empty;
        }

        /// <summary>
        /// Exit defaults to empty, which only adds a blank line to the reset script.
        /// </summary>
        static Step Acts(string enter, Func<bool> changed, string exit = "")
        {
            return new Step { Enter = enter, Changed = changed, Exit = exit };
        }

        static GameRun Level(Action puzzle)
        {
            // Profiles is initialized and a profile created first, since starting Level3 without a
            // profile is refused.
            return new GameRun("3", null, () =>
            {
                Profiles.Initialize();
                Profiles.CreateProfile("Bob", true);
                // Level 3 is registered to load the Level2 scene with the adventure frame and the
                // puzzle.
                Engine.RegisterLevel(3, "Level2", () =>
                {
                    AdventureLevels.Frame(false, false);
                    puzzle();
                });
            });
        }

        /// <summary>The shared path: after the start effect each puzzle acts when entered, the Reset key undoes all, and each acts again.</summary>
        static void ActsAndResets(Func<Step[]> puzzle)
        {
            // The puzzle's objects exist only once the level loads, so the steps are captured from
            // inside the setup.
            Step[] steps = null;
            GameRun run = Level(() => steps = puzzle());
            // 150 frames let the level's start effect finish, after which reset is allowed.
            run.Do("frames 150");
            Assert.True(RepairPod.AllowReset);
            foreach (Step step in steps)
            {
                // Each assert's message is the step's Enter script, naming the puzzle that failed.
                Assert.False(step.Changed(), step.Enter);
                run.Do(step.Enter + "\nframes 2");
                Assert.True(step.Changed(), step.Enter);
            }
            // One Reset press and ten frames, then the exit lines of the triggers that need them.
            run.Do("key R\nframes 10\n" + string.Join("\n", steps.Select(s => s.Exit)));
            foreach (Step step in steps)
            {
                Assert.False(step.Changed(), "after the reset: " + step.Enter);
            }
            foreach (Step step in steps)
            {
                run.Do(step.Enter + "\nframes 2");
                Assert.True(step.Changed(), "again: " + step.Enter);
            }
            run.AssertNoErrors();
        }

        static GameObject Ship
        {
            // The ship the level spawns, found by its clone name.
            get { return Engine.FindAny("Ship(Clone)"); }
        }

        static GameObject Trigger(string name)
        {
            GameObject go = new GameObject(name);
            // Every trigger here is a collider marked as a trigger.
            go.AddComponent<Collider>().isTrigger = true;
            return go;
        }

        static T Add<T>(string name) where T : Component
        {
            return Trigger(name).AddComponent<T>();
        }

        /// <summary>
        /// Non-kinematic by default, so that changes show up in velocity; pass true for bodies a
        /// trigger must release.
        /// </summary>
        static Rigidbody Body(string name, bool kinematic = false)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Collider>();
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = kinematic;
            return body;
        }

        static Rigidbody Pushed(string name, Vector3 force)
        {
            Rigidbody body = Body(name);
            // The ConstantForce gives the body a starting force that a trigger can change.
            body.gameObject.AddComponent<ConstantForce>().force = force;
            return body;
        }

        /// <summary>A prefab that a trigger spawns; its AutomaticMemento lets the reset remove the copies.</summary>
        static GameObject Prefab(string name)
        {
            // Built as an asset, so spawning copies it, and every copy carries an
            // AutomaticMemento.
            return Engine.CreateAsset(() =>
            {
                Rigidbody body = Body(name);
                body.gameObject.AddComponent<AutomaticMemento>();
                return body.gameObject;
            });
        }

        static int Count(string name)
        {
            // Counts every Transform with exactly that name, so copies named with (Clone) are
            // counted apart from other objects.
            return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => ((Transform)t).name == name);
        }

        [Fact] public void PhysicalizeAndUnphysicalize() => Fresh.Run(typeof(TriggerTests), nameof(Physicalize_));

        static void Physicalize_() => ActsAndResets(() =>
        {
            // Both bodies start non-kinematic: the rock's step counts only once the set downward
            // force moves it down, the lift's once the stop trigger makes it kinematic.
            Rigidbody rock = Body("Rock"), lift = Body("Lift");
            Trigger_Physicalize drop = Add<Trigger_Physicalize>("Drop");
            drop.PhysicsObject = rock.gameObject;
            drop.triggerByShip = true;
            drop.setForce = new Vector3(0, -4, 0);
            Trigger_UnPhysicalize stop = Add<Trigger_UnPhysicalize>("Stop");
            stop.PhysicsObject = lift.gameObject;
            stop.triggerByShip = true;
            return new[]
            {
                Acts("send Drop OnTriggerEnter Ship", () => !rock.isKinematic && rock.velocity.y < 0),
                Acts("send Stop OnTriggerEnter Ship", () => lift.isKinematic),
            };
        });

        [Fact] public void ConstantForceChanges() => Fresh.Run(typeof(TriggerTests), nameof(ConstantForce_));

        static void ConstantForce_() => ActsAndResets(() =>
        {
            // Both pushed bodies start with the upward force, and each step checks that it became
            // the negative.
            Vector3 up = new Vector3(0, 5, 0);
            Rigidbody elevator = Pushed("Elevator", up), scale = Pushed("Scale", up), crate = Body("Crate");
            Trigger_ChangeConstantForce change = Add<Trigger_ChangeConstantForce>("Change");
            change.TriggerObject = crate.gameObject;
            change.AffectedObject = elevator.gameObject;
            change.ChangeToForce = -up;
            // Weigh is entered by the ship; Change and Soften are entered by the crate.
            Trigger_ChangeConstantForceShipMass weigh = Add<Trigger_ChangeConstantForceShipMass>("Weigh");
            weigh.TargetObject = scale.gameObject;
            weigh.NewForce = -up;
            weigh.TriggerMass = 0.5f;
            Breakable glass = Body("Glass").gameObject.AddComponent<Breakable>();
            // Soften lowers the threshold from 50 to 5, and after the reset it must no longer read
            // 5.
            glass.impactForceThreshold = 50;
            Trigger_SetImpactForceThreshold soften = Add<Trigger_SetImpactForceThreshold>("Soften");
            soften.TargetObject = glass;
            soften.TriggerObject = crate.gameObject;
            soften.NewImpactForceThreshold = 5;
            return new[]
            {
                Acts("send Change OnTriggerEnter Crate", () => elevator.constantForce.force == -up),
                Acts("send Weigh OnTriggerEnter Ship", () => scale.constantForce.force == -up),
                Acts("send Soften OnTriggerEnter Crate", () => glass.impactForceThreshold == 5),
            };
        });

        [Fact] public void TeleportAndSetPosition() => Fresh.Run(typeof(TriggerTests), nameof(Teleport_));

        static void Teleport_() => ActsAndResets(() =>
        {
            Rigidbody ball = Body("Ball"), crate = Body("Crate");
            Trigger_TeleportObject portal = Add<Trigger_TeleportObject>("Teleporter");
            portal.Objects = new[] { ball };
            portal.Destination1 = new Vector3(0, 20, 0);
            portal.Destination2 = new Vector3(0, 40, 0);
            Trigger_SetPositionAndRotation place = Add<Trigger_SetPositionAndRotation>("Place");
            place.TriggerObject = crate.gameObject;
            place.Position = new Vector3(5, 5, 0);
            place.ActivateObject = new GameObject("Bridge");
            // The bridge starts inactive; Place moves the crate, activates the bridge and, with
            // DeactivateMe, switches itself off, and all three must be undone by the reset.
            place.ActivateObject.active = false;
            place.DeactivateMe = true;
            return new[]
            {
                Acts("send Teleporter OnTriggerEnter Ball", () => ball.position == portal.Destination1),
                Acts("send Place OnTriggerEnter Crate", () => crate.position == place.Position && place.ActivateObject.active && !place.gameObject.active),
            };
        });

        [Fact] public void UnlockTo3D() => Fresh.Run(typeof(TriggerTests), nameof(Unlock_));

        static void Unlock_() => ActsAndResets(() =>
        {
            ConfigurableJoint joint = Body("Crate").gameObject.AddComponent<ConfigurableJoint>();
            // Z motion and two angular axes start locked; the trigger must free Z and angular Y.
            joint.zMotion = joint.angularXMotion = joint.angularYMotion = ConfigurableJointMotion.Locked;
            Add<Trigger_UnLock2D>("Unlock").TriggerObject = joint.gameObject;
            return new[] { Acts("send Unlock OnTriggerEnter Crate", () => joint.zMotion == ConfigurableJointMotion.Free && joint.angularYMotion == ConfigurableJointMotion.Free) };
        });

        [Fact] public void TogglesOfRendererRenderSettingsWindAndActivity() => Fresh.Run(typeof(TriggerTests), nameof(Toggles_));

        static void Toggles_() => ActsAndResets(() =>
        {
            Renderer secret = new GameObject("Secret").AddComponent<MeshRenderer>();
            // The renderer starts off and Reveal turns it on.
            secret.enabled = false;
            Add<Trigger_ToggleRenderer>("Reveal").targetObjects = new[] { secret.gameObject };
            Trigger_ToggleRenderSettings dusk = Add<Trigger_ToggleRenderSettings>("Dusk");
            dusk.NewFogColor = Color.red;
            dusk.NewAmbientLightColor = Color.blue;
            // The trigger carries a RenderSettingsMemento; after the reset the fog and ambient
            // colours must no longer be red and blue.
            dusk.gameObject.AddComponent<RenderSettingsMemento>();
            WindArea wind = Trigger("Wind").AddComponent<WindArea>();
            wind.strength = new Vector3(1, 0, 0);
            Trigger_ToggleWindForce gust = Add<Trigger_ToggleWindForce>("Gust");
            gust.TargetObject = wind;
            gust.NewWindForce = new Vector3(0, 9, 0);
            GameObject door = new GameObject("Door");
            Trigger_ActiveSwitch open = Add<Trigger_ActiveSwitch>("Open");
            open.targetObject = door;
            open.triggerByShip = true;
            // With ReverseActivation the switch turns the door off on entry.
            open.ReverseActivation = true;
            // Reveal gets an exit line after the reset; Dusk's script waits 60 frames before the
            // colours are checked.
            return new[]
            {
                Acts("send Reveal OnTriggerEnter Ship", () => secret.enabled, "send Reveal OnTriggerExit Ship"),
                Acts("send Dusk OnTriggerEnter Ship\nframes 60", () => RenderSettings.fogColor == Color.red && RenderSettings.ambientLight == Color.blue),
                Acts("send Gust OnTriggerEnter Ship", () => wind.strength == gust.NewWindForce),
                Acts("send Open OnTriggerEnter Ship", () => !door.active),
            };
        });

        [Fact] public void LightColourAndLargeText() => Fresh.Run(typeof(TriggerTests), nameof(LightAndText_));

        static void LightAndText_() => ActsAndResets(() =>
        {
            Light lamp = new GameObject("Lamp").AddComponent<Light>();
            Trigger_SetLightColor alarm = Add<Trigger_SetLightColor>("Alarm");
            // Alarm and Sign both get exit lines after the reset.
            alarm.targetLight = lamp;
            alarm.triggerByShip = true;
            alarm.lightColor = Color.red;
            GUIText text = new GameObject("Text").AddComponent<GUIText>();
            // The text starts disabled and Sign shows it.
            text.enabled = false;
            Add<Trigger_ShowLargeText>("Sign").gText = text;
            return new[]
            {
                Acts("send Alarm OnTriggerEnter Ship", () => lamp.color == Color.red, "send Alarm OnTriggerExit Ship"),
                Acts("send Sign OnTriggerEnter Ship", () => text.enabled, "send Sign OnTriggerExit Ship"),
            };
        });

        [Fact] public void PlaySoundOnce() => Fresh.Run(typeof(TriggerTests), nameof(Sound_));

        static void Sound_() => ActsAndResets(() =>
        {
            Trigger_PlaySound chime = Add<Trigger_PlaySound>("Chime");
            chime.Source = chime.gameObject.AddComponent<AudioSource>();
            chime.Source.clip = Levels.Clip("Chime");
            // The clip is shortened to 0.1 seconds; the predicate reads only whether the source is
            // playing.
            chime.Source.clip.length = 0.1f;
            chime.TriggerObject = Body("Crate").gameObject;
            return new[] { Acts("send Chime OnTriggerEnter Crate", () => chime.Source.isPlaying) };
        });

        [Fact] public void TutorialText() => Fresh.Run(typeof(TriggerTests), nameof(Tutorial_));

        static void Tutorial_() => ActsAndResets(() =>
        {
            Add<Trigger_Tutorial>("Tutorial").message = "Hold the rocket key to fly up.";
            // Thirty frames pass before the check, which searches the text drawn in the last GUI
            // frame.
            return new[] { Acts("send Tutorial OnTriggerEnter Ship\nframes 30", () => GUIHost.LastFrame.Any(r => r.Text == "Hold the rocket key to fly up.")) };
        });

        [Fact] public void BurnableAndLightByFire() => Fresh.Run(typeof(TriggerTests), nameof(Fire_));

        static void Fire_() => ActsAndResets(() =>
        {
            GameObject weed = new GameObject("Weed");
            weed.AddComponent<MeshRenderer>();
            weed.AddComponent<ParticleEmitter>().emit = false;
            Burnable burnable = weed.AddComponent<Burnable>();
            burnable.Health = 3;
            burnable.ParticleSensitivity = 2;
            burnable.BurnDamage = 0;
            burnable.weedBurningSound = Levels.Sound("BurningSound", weed.transform);
            burnable.weedBurningSound.AudioSource.loop = true;
            LightTriggerByFire torch = new GameObject("Torch").AddComponent<LightTriggerByFire>();
            torch.lightToTrigger = torch.gameObject.AddComponent<Light>();
            // The torch light starts off, and a particle hit on the torch turns it on.
            torch.lightToTrigger.enabled = false;
            torch.wakeup = 0.01f;
            // The same message reaches the weed twice: the first hit sets it emitting with its
            // sound playing, the second leaves it inactive.
            return new[]
            {
                Acts("send Weed OnParticleCollision Ship", () => weed.particleEmitter.emit && burnable.weedBurningSound.IsPlaying),
                Acts("send Weed OnParticleCollision Ship", () => !weed.active),
                Acts("send Torch OnParticleCollision Ship", () => torch.lightToTrigger.enabled),
            };
        });

        [Fact] public void SnapPiecesSnapThenSwitchOff() => Fresh.Run(typeof(TriggerTests), nameof(Snap_));

        static void Snap_() => ActsAndResets(() =>
        {
            Rigidbody piece = Body("Piece"), half = Body("Half"), other = Body("OtherHalf");
            Level6_SnapPiece snap = Add<Level6_SnapPiece>("Snap");
            snap.TriggerObject = piece.gameObject;
            snap.Position = new Vector3(3, 4, 0);
            snap.DeactivateMe = true;
            Level6_SnapPiece2 pair = Add<Level6_SnapPiece2>("SnapPair");
            pair.TriggerObject = half.gameObject;
            pair.Piece1 = other.gameObject;
            pair.Position = new Vector3(6, 4, 0);
            // Each Enter waits 20 frames; the check wants the piece at Position, still physical,
            // with the snap trigger switched off.
            pair.DeactivateMe = true;
            return new[]
            {
                Acts("send Snap OnTriggerEnter Piece\nframes 20", () => piece.position == snap.Position && !piece.isKinematic && !snap.gameObject.active),
                Acts("send SnapPair OnTriggerEnter Half\nframes 20", () => half.position == pair.Position && !half.isKinematic && !other.isKinematic && !pair.gameObject.active),
            };
        });

        [Fact] public void DoorPressedAgainWhileClosingOpens() => Fresh.Run(typeof(TriggerTests), nameof(Door_));

        static void Door_()
        {
            Rigidbody door = null;
            Transform pad = null;
            GameRun run = Level(() =>
            {
                // The door starts kinematic, so only its script moves it.
                door = Body("Door", kinematic: true);
                TriggerDoor opener = door.gameObject.AddComponent<TriggerDoor>();
                opener.Triggers = 1;
                opener.Speed = new Vector3(0, 5, 0);
                opener.OpenDistance = 4;
                opener.ResetTime = 0.2f;
                opener.TicToc = Levels.Sound("TicToc", door.transform);
                PressurePad weighed = new GameObject("Pad").AddComponent<PressurePad>();
                weighed.Door = opener;
                weighed.TriggerDistance = 0.5f;
                pad = weighed.transform;
            });
            // The ship weighs the pad down (no physics here: the test moves it), the door opens; off the pad, it closes.
            run.Do("frames 150");
            // The pad is moved down by 1, more than its TriggerDistance of 0.5, and counts as
            // pressed.
            pad.position = Vector3.down;
            run.Do("frames 60");
            // Open means a height of at least 4, the OpenDistance.
            Assert.True(door.position.y >= 4);
            pad.position = Vector3.zero;
            run.Do("frames 20");
            // Twenty frames off the pad put the closing door between 1.5 and 3.5, only partly
            // closed.
            Assert.InRange(door.position.y, 1.5f, 3.5f);
            pad.position = Vector3.down;
            run.Do("frames 60");
            // Pressing again in mid-close reopens the door fully.
            Assert.True(door.position.y >= 4);
            run.AssertNoErrors();
        }

        [Fact] public void AbortedCloseUpStopsItsCamera() => Fresh.Run(typeof(TriggerTests), nameof(CloseUp_));

        static void CloseUp_()
        {
            Camera ghost = null;
            GameRun run = Level(() =>
            {
                // The close-up the ship enters is the second: the first trigger's Update starts its animation.
                foreach (string name in new[] { "CloseUpA", "CloseUpB" })
                {
                    // After the loop, ghost holds the second camera, the one whose close-up the
                    // ship enters.
                    ghost = new GameObject(name + "Camera").AddComponent<Camera>();
                    ghost.transform.position = new Vector3(0, 0, -30);
                    FixedCameraTrigger closeUp = Add<FixedCameraTrigger>(name);
                    closeUp.mainCamera = Camera.main;
                    closeUp.ghostCamera = ghost;
                }
            });
            // After 100 frames in the close-up, its camera is on and still at its set position.
            run.Do("frames 150\nsend CloseUpB OnTriggerEnter Ship\nframes 100");
            Assert.True(ghost.enabled);
            Assert.Equal(new Vector3(0, 0, -30), ghost.transform.position);
            // The goal aborts the close-up: its camera is off and stays where it was.
            run.Do("send Goal OnTriggerEnter Ship\nframes 20");
            Assert.False(ghost.enabled);
            Assert.Equal(new Vector3(0, 0, -30), ghost.transform.position);
            run.AssertNoErrors();
        }

        [Fact] public void MultiTriggerActsWhenAllOrAnyAreInside() => Fresh.Run(typeof(TriggerTests), nameof(Multi_));

        static void Multi_()
        {
            Rigidbody gate = null, cage = null, platform = null;
            GameRun run = Level(() =>
            {
                GameObject[] keys = { Body("KeyA").gameObject, Body("KeyB").gameObject };
                gate = Body("Gate", kinematic: true);
                Trigger_Physicalize_MultiTrigger all = Add<Trigger_Physicalize_MultiTrigger>("AllKeys");
                all.PhysicsObject = gate.gameObject;
                all.triggerObjects = keys;
                all.setMass = 7;
                cage = Body("Cage", kinematic: true);
                Trigger_Physicalize_MultiTriggerAny any = Add<Trigger_Physicalize_MultiTriggerAny>("AnyKey");
                any.TargetObjects = new[] { cage.gameObject };
                any.TriggerObjects = keys;
                platform = Pushed("Platform", Vector3.up);
                Trigger_ChangeConstantForceMultiTrigger lift = Add<Trigger_ChangeConstantForceMultiTrigger>("Lift");
                lift.TriggerObjects = keys;
                lift.TargetObjects = new[] { platform.gameObject };
                lift.NewForce = Vector3.down;
            });
            // Builds one send line per trigger with the same message and key, then two frames;
            // each("OnTriggerEnter", "KeyA") sends KeyA into AllKeys, AnyKey and Lift.
            Func<string, string, string> each = (message, key) => string.Join("\n", new[] { "AllKeys", "AnyKey", "Lift" }.Select(t => "send " + t + " " + message + " " + key)) + "\nframes 2";
            run.Do("frames 150\n" + each("OnTriggerEnter", "KeyA"));
            // With one key inside, AllKeys waits, AnyKey frees the cage, and Lift keeps the upward
            // force.
            Assert.True(gate.isKinematic);
            Assert.False(cage.isKinematic);
            Assert.Equal(Vector3.up, platform.constantForce.force);
            run.Do(each("OnTriggerEnter", "KeyB"));
            // With both keys inside, the gate becomes physical with the set mass 7 and the
            // platform's force turns down.
            Assert.False(gate.isKinematic);
            Assert.Equal(7, gate.mass);
            Assert.Equal(Vector3.down, platform.constantForce.force);
            run.Do(each("OnTriggerExit", "KeyA"));
            // After KeyA leaves, the gate's mass is back to 1 and the force is up again.
            Assert.Equal(1, gate.mass);
            Assert.Equal(Vector3.up, platform.constantForce.force);
            // KeyA enters again and then Reset: gate and cage are kinematic and the force is up.
            run.Do(each("OnTriggerEnter", "KeyA") + "\nkey R\nframes 2");
            Assert.True(gate.isKinematic);
            Assert.True(cage.isKinematic);
            Assert.Equal(Vector3.up, platform.constantForce.force);
            // the reset forgot the keys inside: one key alone does not open the gate again
            run.Do(each("OnTriggerEnter", "KeyB"));
            Assert.True(gate.isKinematic);
            Assert.Equal(Vector3.up, platform.constantForce.force);
            run.AssertNoErrors();
        }

        [Fact] public void SpawnOnEnterAndReloadAmmo() => Fresh.Run(typeof(TriggerTests), nameof(Spawn_));

        static void Spawn_()
        {
            Transform arm = null;
            GameRun run = Level(() =>
            {
                Trigger_SpawnObject dispenser = Add<Trigger_SpawnObject>("Dispenser");
                dispenser.Trigger = Body("Crate").gameObject;
                dispenser.Spawn = Prefab("Barrel");
                Add<Trigger_SpawnCannonAmmo>("Cannon").spawnObject = Prefab("CannonBall");
                Trigger_SpawnCatapultAmmo catapult = Add<Trigger_SpawnCatapultAmmo>("Catapult");
                catapult.spawnObject = Prefab("Stone");
                catapult.triggerObject = new GameObject("Arm");
                catapult.triggerRotation = new Vector3(0, 0, 90);
                arm = catapult.triggerObject.transform;
                Spawner dropper = new GameObject("Dropper").AddComponent<Spawner>();
                dropper.spawnPrefab = Prefab("Drop");
                dropper.spawnRate = 5;
            });
            // Counts of spawned copies, in the order barrel, cannon ball, stone, drop.
            Func<string> ammo = () => Count("Barrel(Clone)") + " " + Count("CannonBall(Clone)") + " " + Count("Stone(Clone)") + " " + Count("Drop(Clone)");
            run.Do("frames 150");
            // After the start, the cannon and the catapult hold one piece of ammo each; the
            // dispenser and the dropper have spawned nothing.
            Assert.Equal("0 1 1 0", ammo());
            // The crate enters the dispenser and the cannon ball leaves the cannon, each causing
            // one more copy.
            run.Do("send Dispenser OnTriggerEnter Crate\nsend Cannon OnTriggerExit CannonBall\nframes 2");
            // Turning the arm to the 90-degree triggerRotation for two frames, then back, makes
            // the catapult reload.
            arm.rotation = Quaternion.Euler(0, 0, 90);
            run.Do("frames 2");
            arm.rotation = Quaternion.identity;
            run.Do("frames 60");
            // One barrel, two cannon balls and two stones, and still no drop after these frames.
            Assert.Equal("1 2 2 0", ammo());
            run.Do("key R\nframes 2");
            // The reset removes every copy, the start ammo included.
            Assert.Equal("0 0 0 0", ammo());
            // the dropper's timer is put back too: its first drop is five seconds after the reset, as after the start
            run.Do("frames 60\nsend Dispenser OnTriggerEnter Crate\nframes 2");
            // Sixty frames after the reset, the cannon and the catapult have reloaded and the
            // dispenser spawns again, while the dropper has still not dropped.
            Assert.Equal("1 1 1 0", ammo());
            run.AssertNoErrors();
        }

        [Fact] public void IgnoreAndCollideWithTheShip() => Fresh.Run(typeof(TriggerTests), nameof(Collision_));

        static void Collision_()
        {
            Collider wall = null, grate = null;
            GameRun run = Level(() =>
            {
                wall = new GameObject("Wall").AddComponent<Collider>();
                Add<Trigger_IgnoreCollisionWithShip>("PassThrough").IgnoreObject = wall.gameObject;
                Add<Trigger_CollideWithShip>("Solid").IgnoreObject = wall;
                grate = new GameObject("Grate").AddComponent<Collider>();
                grate.gameObject.AddComponent<IgnoreCollision>().ignoreColliders = new[] { wall };
            });
            run.Do("frames 150");
            // The IgnoreCollision component set the grate and wall pair at the start.
            Assert.True(Physics.GetIgnoreCollision(grate, wall));
            Collider ship = (Collider)Ship.GetComponentInChildren(typeof(Collider));
            run.Do("send PassThrough OnTriggerEnter Ship\nframes 2");
            // PassThrough makes the wall ignore the ship's collider, and Solid then turns that
            // off.
            Assert.True(Physics.GetIgnoreCollision(wall, ship));
            run.Do("send Solid OnTriggerEnter Ship\nframes 2");
            Assert.False(Physics.GetIgnoreCollision(wall, ship));
            run.Do("key R\nframes 2");
            // A reset while collision is already on leaves it on.
            Assert.False(Physics.GetIgnoreCollision(wall, ship));
            run.Do("send PassThrough OnTriggerEnter Ship\nframes 2");
            Assert.True(Physics.GetIgnoreCollision(wall, ship));
            run.Do("key R\nframes 2");
            // A reset after PassThrough restores collision with the ship but leaves the grate's
            // ignore in place.
            Assert.False(Physics.GetIgnoreCollision(wall, ship));
            Assert.True(Physics.GetIgnoreCollision(grate, wall));
            run.AssertNoErrors();
        }
    }
}

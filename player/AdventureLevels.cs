using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The adventure: the intro movie, the chapter text, the fourteen levels (each the level frame every
    /// level has, without geometry or puzzles), the results screen, the end movies and the menu loader.
    /// </summary>
    public static class AdventureLevels
    {
        public static void Register()
        {
            for (int index = Levels.FirstAdventureLevel; index <= Levels.LastAdventureLevel; index++)
            {
                bool last = index == Levels.LastAdventureLevel;
                Engine.RegisterLevel(index, "Level" + (index - 1), () => Frame(false, last));
            }
            Engine.RegisterLevel(Levels.MenuLoader, "MenuLoader", SetupMenuLoader);
            Engine.RegisterLevel(Levels.Level1Movie, "Level1Movie", () => Movie("IntroMovie", Levels.FirstAdventureLevel, true));
            Engine.RegisterLevel(Levels.LevelIntroText, "LevelIntroText", SetupLevelIntroText);
            Engine.RegisterLevel(Levels.ResultsScreen, "ResultsScreen", SetupResultsScreen);
            Engine.RegisterLevel(Levels.LevelEndMovie, "LevelEndMovie", () => Movie("EndMovie", Levels.MainMenu, false));
            Engine.RegisterLevel(Levels.DemoEndMovie, "DemoEndMovie", () => Movie("DemoEndMovie", Levels.MainMenu, false));
        }

        /// <summary>What the level frame made, for a level setup that adds to it.</summary>
        public sealed class LevelFrame
        {
            public StartEffect StartEffect;
            public SmoothCameraFollow MainCamera;
            public PauseMenu PauseMenu;
            public Pickup Pickup;
            public ResetPoint ResetPoint;
            public RepairPod RepairPod;
            public Goal Goal;
            public GoalEnd GoalEnd;
        }

        /// <summary>
        /// The frame every level has: the ship spawn with its start effect, the cameras, the music, the HUD,
        /// the pause menu, the memento manager, the ship builder with a repair pod, a pickup (not in a VR
        /// mission), a reset point and a goal (a VR goal if vr, or the campaign's last goal, GoalEnd, if goalEnd).
        /// A custom level's frame (custom) has the builder and none of these: its level file places its goal.
        /// </summary>
        public static LevelFrame Frame(bool vr, bool goalEnd, bool custom = false)
        {
            // A real run passes the main menu first, which seeds the settings the pause menu reads.
            typeof(NewMainMenu).GetMethod("SetDefaultSettings", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            LevelFrame frame = new LevelFrame();
            Widgets();
            Audio();

            Camera main = Levels.Camera();
            frame.MainCamera = main.gameObject.AddComponent<SmoothCameraFollow>();
            Camera intro = new GameObject("IntroCamera").AddComponent<Camera>();
            intro.enabled = false;
            frame.StartEffect = StartEffect(frame.MainCamera, intro);

            Sound music = Levels.Sound("Music", null, 0.0f, true);
            music.gameObject.AddComponent<MusicHandler>();
            Hud();
            frame.PauseMenu = PauseMenu();
            new GameObject("MementoManager").AddComponent<MementoManager>();
            if (custom)
            {
                BuilderSetup.Create();
                return frame;
            }

            // The goal comes first: its Start initializes the profiles, which the pickup reads.
            GameObject goal = Trigger("Goal", new Vector3(50, 0, 0));
            if (goalEnd)
            {
                frame.GoalEnd = goal.AddComponent<GoalEnd>();
                frame.GoalEnd.FadeSpeed = 1.0f;
                frame.GoalEnd.FadeTexture = Levels.Art("Fade");
            }
            else
            {
                frame.Goal = goal.AddComponent<Goal>();
                frame.Goal.vr = vr;
                frame.Goal.sound = Levels.Sound("GoalSound", goal.transform);
                frame.Goal.cameraTransform = Child("GoalCamera", goal.transform, new Vector3(0, 0, -10));
            }
            if (!vr)
            {
                frame.Pickup = Pickup(Application.loadedLevel);
                TutorialParts(Application.loadedLevel);
            }
            frame.ResetPoint = Trigger("ResetPoint", new Vector3(30, 0, 0)).AddComponent<ResetPoint>();
            frame.ResetPoint.Offset = new Vector3(0, 1, 0);
            BuilderSetup.Create();
            frame.RepairPod = RepairPod(Application.loadedLevel);
            return frame;
        }

        /// <summary>The ship spawn: the start effect with its animation (its events spawn the portal's particles and activate the ship).</summary>
        static StartEffect StartEffect(SmoothCameraFollow mainCamera, Camera intro)
        {
            GameObject go = new GameObject("StartEffect");
            StartEffect effect = go.AddComponent<StartEffect>();
            go.animation["StartEffect"].length = 2.5f;
            mainCamera.target = go.transform;
            effect.MainCamera = mainCamera;
            effect.IntroCamera = intro;
            effect.IntroCameraPositionLevel1 = Child("IntroCameraPositionLevel1", null, new Vector3(0, 10, -40));
            effect.ShipAnimation = Child("ShipAnimation", go.transform, Vector3.zero);
            effect.ShipPlaneAnimation = Child("ShipPlaneAnimation", effect.ShipAnimation, Vector3.zero);
            effect.ShipPlaneAnimation.gameObject.AddComponent<MeshRenderer>();
            effect.Portal = Child("Portal", go.transform, Vector3.zero);
            effect.PortalSphere = Child("PortalSphere", effect.Portal, Vector3.zero);
            effect.StartMusic = Levels.Sound("StartMusic", go.transform);
            effect.FadeTexture = Levels.Art("Fade");
            effect.SpawnEffectZOffset = -1.0f;

            GameObject particles = Engine.CreateAsset(() =>
            {
                GameObject system = new GameObject("SpawnParticles");
                system.AddComponent<ParticleEmitter>();
                system.AddComponent<ParticleAnimator>();
                return system;
            });
            ClipEvents events = go.AddComponent<ClipEvents>();
            events.Clip = "StartEffect";
            events.Add(0.5f, "OnStartParticles", "Spawn", particles);
            events.Add(1.5f, "OnStopParticles", "Spawn", null);
            events.Add(2.0f, "OnActivateShip", string.Empty, null);
            return effect;
        }

        /// <summary>
        /// A repair pod: entering it lights it up, EnterShipBuilder opens the builder. The tutorials are named after
        /// their levels: the pod of "Level1" runs Tutorial1, the pod of "Level3" Tutorial3, the others none.
        /// </summary>
        static RepairPod RepairPod(int level)
        {
            GameObject go = Trigger("RepairPod", new Vector3(20, 0, 0));
            go.AddComponent<AudioSource>().playOnAwake = false;
            go.audio.clip = Levels.Clip("RepairPodActivation");
            RepairPod pod = go.AddComponent<RepairPod>();
            pod.GetComponent<ResetPoint>().Offset = new Vector3(0, 1, 0);
            pod.anim = go.AddComponent<Animation>();
            pod.ParticleEffectEmitter = Child("Particles", go.transform, Vector3.zero).gameObject.AddComponent<ParticleEmitter>();
            pod.SpinningLight = Child("SpinningLight", go.transform, Vector3.zero).gameObject.AddComponent<MeshRenderer>();
            pod.TutorialScriptLS = level == Levels.FirstAdventureLevel ? BuilderSetup.Tutorial<Tutorial1>()
                : level == Levels.FirstAdventureLevel + 2 ? BuilderSetup.Tutorial<Tutorial3>() : new ITutorialScript_LanguageSwitcher();
            return pod;
        }

        /// <summary>The HUD: timer and parts count drawn with digit pictures named "0" to "9".</summary>
        static void Hud()
        {
            IngameGui hud = new GameObject("IngameGui").AddComponent<IngameGui>();
            hud.DigitTextures = new DigitGui();
            for (int i = 0; i < 10; i++)
            {
                hud.DigitTextures.Data[i] = new DigitGui.DigitData { Texture = Levels.Art(i.ToString(), 24, 32), TextureWidth = 24, TextureHeight = 32, GuiWidth = 24, GuiHeight = 32 };
            }
            hud.MultiplierPicture = Levels.Art("Multiplier", 16, 16);
            hud.MultiplierSize = new UnitySize { Width = 16, Height = 16 };
            hud.MarginTop = hud.MarginRight = 10;
            hud.PartPicture = Levels.Art("Part", 32, 32);
            hud.PartDividerPicture = Levels.Art("/", 16, 32);
            hud.PartPicturePadding = new RectOffset(0, 4, 0, 0);
            hud.PartDividerPadding = new RectOffset(2, 2, 0, 0);
            hud.PartMultiplierOffset = new UnityPoint();
            hud.TimerPicture = Levels.Art("Time", 64, 24);
            hud.GermanTimerPicture = Levels.Art("Zeit", 64, 24);
            hud.TimerPicturePosition = new Rect(0, 0, 64, 24);
            hud.TimeDivider = Levels.Art(":", 8, 32);
            hud.TimeDividerPadding = new RectOffset(2, 2, 0, 0);
        }

        static PauseMenu PauseMenu()
        {
            PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
            pause.settingsScreenLS = Settings();
            pause.pauseConfirmRestartLS = Confirm("Restart the level?");
            pause.pauseConfirmQuitGameLS = Confirm("Quit the game?");
            pause.pauseConfirmMainMenuLS = Confirm("Back to the main menu?");
            pause.pauseMenuLS = GuiData.Switcher<GUISPauseMenu_LanguageSwitcher, GUISPauseMenu>();
            GUISkin skin = GuiData.Skin("PauseMenuSkin", "Dim", "PauseTitle", "ButtonResume", "ButtonRestart", "ButtonSettings", "ButtonMainMenu", "ButtonQuit");
            pause.pauseMenuLS.english.Skin = skin;
            pause.pauseMenuLS.german.Skin = skin;
            pause.AcceptSound = Levels.Sound("AcceptSound", pause.transform);
            pause.BackSound = Levels.Sound("BackSound", pause.transform);
            pause.SelectSound = Levels.Sound("SelectSound", pause.transform);
            pause.PauseSound = Levels.Sound("PauseSound", pause.transform);
            pause.UnPauseSound = Levels.Sound("UnPauseSound", pause.transform);
            pause.ClickSound = Levels.Sound("ClickSound", pause.transform);
            pause.MusicVolumeFactor = 0.5f;
            return pause;
        }

        /// <summary>The settings window's data (the pause menu's and the main menu's).</summary>
        public static GUISSettings_LanguageSwitcher Settings()
        {
            GUISSettings_LanguageSwitcher settings = GuiData.Switcher<GUISSettings_LanguageSwitcher, GUISSettings>();
            foreach (GUISSettings data in new[] { settings.english, settings.german })
            {
                data.SoundSlider.End = data.MusicSlider.End = 1.0f;
                data.SoundSlider.Size = data.MusicSlider.Size = 0.1f;
            }
            return settings;
        }

        static GUISPauseConfirm_LanguageSwitcher Confirm(string question)
        {
            GUISPauseConfirm_LanguageSwitcher confirm = GuiData.Switcher<GUISPauseConfirm_LanguageSwitcher, GUISPauseConfirm>();
            confirm.english.InformationText = question;
            confirm.german.InformationText = question + " (de)";
            return confirm;
        }

        /// <summary>A pickup of the level: the first part the module table gives the level (4 to 14), else a ModuleI of its own.</summary>
        static Pickup Pickup(int level)
        {
            ModuleLevelTable.Initialize();
            if (level >= 4 && level <= 14)
            {
                ModuleLevelTable.Item item = ModuleLevelTable.GetLevelModules(level - 4)[0];
                return Pickup("Pickup", ModuleLevelTable.GetModuleName(item.Module), item.ID, 10);
            }
            return Pickup("Pickup", "ModuleI", level <= 3 ? 52 + level : 56, 10);
        }

        /// <summary>
        /// The parts a tutorial pod's prebuilt ship and steps take from the profile lie before the pod: in "Level1" the
        /// ModuleL and ModuleY that Tutorial1 uses besides the level's ModuleI, in "Level3" Tutorial3's RocketMedium.
        /// </summary>
        static void TutorialParts(int level)
        {
            if (level == Levels.FirstAdventureLevel)
            {
                Pickup("PickupModuleL", "ModuleL", 57, 12);
                Pickup("PickupModuleY", "ModuleY", 58, 14);
            }
            else if (level == Levels.FirstAdventureLevel + 2)
            {
                Pickup("PickupRocketMedium", "RocketMedium", 59, 12);
            }
        }

        static Pickup Pickup(string name, string part, int id, float x)
        {
            Pickup pickup = Trigger(name, new Vector3(x, 0, 0)).AddComponent<Pickup>();
            pickup.part = part;
            pickup.id = id;
            pickup.completedClip = Levels.Clip("PickupSound");
            pickup.SpawnOnCollide = Prefab("PickupEffect");
            pickup.FloatingText = Prefab("FloatingText");
            pickup.FloatingTextGerman = Prefab("FloatingTextGerman");
            pickup.GhostObject = Engine.CreateAsset(() =>
            {
                GameObject ghost = new GameObject("PickupGhost");
                ghost.AddComponent<Collider>().isTrigger = true;
                PartupGhost partup = ghost.AddComponent<PartupGhost>();
                partup.CompletedClip = pickup.completedClip;
                partup.FloatingText = pickup.FloatingText;
                partup.FloatingTextGerman = pickup.FloatingTextGerman;
                partup.PickupEffect = pickup.SpawnOnCollide;
                return ghost;
            });
            return pickup;
        }

        /// <summary>The Level1Movie and the end movies: a movie on a plane before an orthographic camera.</summary>
        static void Movie(string movie, int levelToLoad, bool showIntroText)
        {
            Camera camera = Levels.Camera();
            camera.orthographic = true;
            GameObject screen = new GameObject("MoviePlayer");
            screen.AddComponent<MeshRenderer>();
            MoviePlayer player = screen.AddComponent<MoviePlayer>();
            player.AudioSource = screen.AddComponent<AudioSource>();
            player.AudioSource.playOnAwake = false;
            player.MainCamera = camera;
            player.Settings = new RenderSettingsConfig();
            player.Movie = new MovieSwitcher { english = MenuLevels.Movie(movie), german = MenuLevels.Movie(movie + "German") };
            player.LevelToLoad = levelToLoad;
            player.ShowIntroText = showIntroText;
        }

        /// <summary>The chapter text before a level: a typewriter text under the chapter's picture.</summary>
        static void SetupLevelIntroText()
        {
            Levels.Camera();
            Widgets();
            GameObject go = new GameObject("LevelIntroText");
            LevelIntroText text = go.AddComponent<LevelIntroText>();
            go.GetComponent<Sound>().AudioSource = go.audio;
            go.audio.playOnAwake = false;
            text.VignettesLS = new LevelIntroGlobalData_LanguageSwitcher { english = Vignettes(false), german = Vignettes(true) };
        }

        static LevelIntroGlobalData Vignettes(bool german)
        {
            LevelIntroGlobalData data = new LevelIntroGlobalData();
            data.ChapterString = german ? "Kapitel " : "Chapter ";
            data.LoadingString = german ? "Lade" : "Loading";
            data.PressKeyString = german ? "Taste drücken" : "Press any key";
            data.TextSpeedNormal = 40;
            data.TextSpeedFastForward = 200;
            data.ImagePositionY = 100;
            data.HeadingPositionY = 40;
            data.TextPositionY = 400;
            data.TextWidth = 600;
            data.DoneText = new UnitySize { Width = 200, Height = 40 };
            data.DoneTextAlphaSpeed = 1;
            data.LetterSound = new ClipList { Clips = new[] { Levels.Clip("LetterSound") } };
            data.FastForwardSound = new ClipList { Clips = new[] { Levels.Clip("FastForwardSound") } };
            data.Skin = GuiData.Skin("LevelIntroSkin", "LevelIntroHeading", "LevelIntroText");
            data.LevelIntros = new LevelIntroData[Profiles.TotalLevelCount];
            for (int i = 0; i < data.LevelIntros.Length; i++)
            {
                data.LevelIntros[i] = new LevelIntroData { Image = Levels.Art("Vignette" + (i + 1), 400, 250), Text = (german ? "Die Geschichte von Kapitel " : "The story of chapter ") + (i + 1) + ".|Bob flies on." };
            }
            // The demo has the first three levels.
            data.DemoLevelIntros = new[] { data.LevelIntros[0], data.LevelIntros[1], data.LevelIntros[2] };
            return data;
        }

        /// <summary>The results after a level's goal, with the ship selection that Next and Replay may open.</summary>
        static void SetupResultsScreen()
        {
            Camera camera = Levels.Camera();
            Widgets();
            Audio();
            Levels.Sound("Music", null, 0.0f, true).gameObject.AddComponent<MusicHandler>();
            GameObject go = new GameObject("ResultsScreen");
            VRResultsScreen results = go.AddComponent<VRResultsScreen>();
            results.settingsLS = BuilderSetup.Each(GuiData.Switcher<GUISVRResults_LanguageSwitcher, GUISVRResults>(), (GUISVRResults data, string de) =>
            {
                data.WindowTitleCampaign = "Chapter {0} complete" + de;
                data.WindowTitleVR = "Mission {0} complete" + de;
                data.StatsTextBaseCampaign = "Parts" + de + "\nTime" + de + "\n";
                data.StatsTextBaseVR = "Time" + de + "\n";
                data.StatsTextBestTime = "Best time" + de + "\n";
                data.StatsTitleCampaign = data.StatsTitleVR = "Results" + de;
                data.PlayNextButton.Content.text = "Next" + de;
                data.ReplayButtonCampaign.Content.text = data.ReplayButtonVR.Content.text = "Replay" + de;
                data.SmallGoldMedalTooltip = "Gold medal under" + de + " ";
                data.SmallSilverMedalTooltip = "Silver medal under" + de + " ";
                data.Window.Content.text = data.StatsBackground.Content.text = string.Empty;
                data.CurrentTimeMedalCampaign.Content.text = data.CurrentTimeMedalVR.Content.text = string.Empty;
                data.BestTimeMedalCampaign.Content.text = data.BestTimeMedalVR.Content.text = string.Empty;
            });
            results.mainCamera = camera;
            results.acceptSound = Levels.Sound("AcceptSound", go.transform);
            results.backSound = Levels.Sound("BackSound", go.transform);
            results.selectSound = Levels.Sound("SelectSound", go.transform);
            results.shipSelectionScreen = ShipSelection(BuilderSetup.Create());
        }

        /// <summary>The ship selection window before a level (results screen, menus), showing the ship of the builder.</summary>
        public static ShipSelectionScreen ShipSelection(ShipBuilder builder)
        {
            GameObject go = new GameObject("ShipSelectionScreen");
            ShipSelectionScreen selection = go.AddComponent<ShipSelectionScreen>();
            selection.settingsLS = MenuAssets.ShipSelection();
            selection.shipBuilder = builder;
            selection.shipRenderPosition = Child("ShipRenderPosition", go.transform, new Vector3(0, 0, 1000));
            selection.moduleRenderPosition = Child("ModuleRenderPosition", go.transform, new Vector3(0, 0, 1100));
            selection.acceptSound = Levels.Sound("AcceptSound", go.transform);
            selection.backSound = Levels.Sound("BackSound", go.transform);
            return selection;
        }

        /// <summary>The loader scene on the way back to the main menu.</summary>
        static void SetupMenuLoader()
        {
            Levels.Camera();
            new GameObject("MenuLoader").AddComponent<LoadLevelOnStart>().Level = Levels.MainMenu;
        }

        // ---- helpers

        /// <summary>The widget manager that draws the Evt* widgets of the scene.</summary>
        public static void Widgets()
        {
            new GameObject("EvtWidgetManager").AddComponent<EvtWidgetManagerComponent>();
        }

        /// <summary>The audio manager that plays the scene's effect sounds (and a Sound that plays on awake).</summary>
        public static void Audio()
        {
            new GameObject("AudioManager").AddComponent<AudioEffectManagerComponent>();
        }

        static GameObject Prefab(string name)
        {
            return Engine.CreateAsset(() => new GameObject(name));
        }

        static Transform Child(string name, Transform parent, Vector3 localPosition)
        {
            Transform t = new GameObject(name).transform;
            t.parent = parent;
            t.localPosition = localPosition;
            return t;
        }

        /// <summary>An object with a trigger collider at a place.</summary>
        static GameObject Trigger(string name, Vector3 position)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<Collider>().isTrigger = true;
            return go;
        }
    }

    /// <summary>
    /// The events of an animation clip of the scene: each calls its method on the object once the playing
    /// clip's time passes it, with the argument the method takes (the event, or its string or object).
    /// </summary>
    public class ClipEvents : MonoBehaviour
    {
        public string Clip;
        public List<AnimationEvent> Events = new List<AnimationEvent>();
        float lastTime = -1.0f;

        public void Add(float time, string function, string text, UnityEngine.Object reference)
        {
            Events.Add(new AnimationEvent { time = time, functionName = function, stringParameter = text, objectReferenceParameter = reference });
        }

        void Update()
        {
            AnimationState state = animation[Clip];
            float time = state.enabled ? state.time : -1.0f;
            foreach (AnimationEvent e in Events)
            {
                if (e.time > lastTime && e.time <= time)
                {
                    Fire(e);
                }
            }
            lastTime = time;
        }

        void Fire(AnimationEvent e)
        {
            foreach (Component behaviour in GetComponents(typeof(MonoBehaviour)))
            {
                MethodInfo method = behaviour.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    Type type = parameters.Length == 0 ? null : parameters[0].ParameterType;
                    SendMessage(e.functionName, type == typeof(AnimationEvent) ? e : type == typeof(string) ? (object)e.stringParameter : e.objectReferenceParameter);
                    return;
                }
            }
        }
    }

    /// <summary>A loader scene's script: loads the level as the scene starts.</summary>
    public class LoadLevelOnStart : MonoBehaviour
    {
        public int Level;

        void Start()
        {
            Application.LoadLevel(Level);
        }
    }
}

using System.Reflection;
using TalviRa;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The level editor ("Ed") and the custom level loader ("EdLoader"), with the editor settings and the prefab
    /// map they share: CubeSmall, Cube1x1, Cube2x2, Goal and Start, each an editor prefab and a game prefab.
    /// </summary>
    public static class EditorLevels
    {
        /// <summary>The grid camera shows 1 pixel per unit; its viewport leaves the top of the screen to the GUI.</summary>
        public static readonly Rect Viewport = new Rect(0.0f, 0.0f, 1.0f, 0.875f);

        public static void Register()
        {
            Engine.RegisterLevel(Levels.EdLoader, "EdLoader", SetupEdLoader);
            Engine.RegisterLevel(Levels.Ed, "Ed", SetupEd);
        }

        static void SetupEd()
        {
            // Only this one settings instance is handed to the world, serializer, grid view and
            // controller, so they all share the same prefab map.
            EditorSettingsEd settings = Settings();
            new GameObject("InputManager").AddComponent<InputManagerComponent>();
            new GameObject("EvtWidgetManager").AddComponent<EvtWidgetManagerComponent>();

            Camera gridCamera = new GameObject("GridCamera").AddComponent<Camera>();
            gridCamera.orthographic = true;
            // An orthographic size is half the visible height in world units, so this gives 1
            // pixel per unit. On an 800-pixel screen the viewport is 700 pixels high and the size
            // is 350.
            gridCamera.orthographicSize = Screen.height * Viewport.height / 2.0f;
            gridCamera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
            LineDrawer lineDrawer = gridCamera.gameObject.AddComponent<LineDrawer>();
            // The drawer starts with an empty line array rather than null.
            lineDrawer.Lines = new Line[0];

            GameObject editor = new GameObject("Editor");
            WorldEd world = editor.AddComponent<WorldEd>();
            world.editorSettings = settings;
            WorldSerializerEd serializer = editor.AddComponent<WorldSerializerEd>();
            serializer.editorSettings = settings;

            GridViewEd gridView = editor.AddComponent<GridViewEd>();
            gridView.lineDrawers = new[] { lineDrawer };
            gridView.world = world;
            gridView.gridCamera = gridCamera;
            gridView.editorSettings = settings;

            SaveLoadEd saveLoad = editor.AddComponent<SaveLoadEd>();
            saveLoad.settingsLS = SaveLoadSettings();
            saveLoad.serializer = serializer;

            WorldControllerEd controller = editor.AddComponent<WorldControllerEd>();
            controller.editorSettings = settings;
            controller.guiSettings = GuiData.Asset<EdGUI>();
            controller.world = world;
            controller.serializer = serializer;
            controller.gridView = gridView;
            controller.gridCamera = gridCamera;
            controller.saveLoadDialog = saveLoad;
            controller.viewport = Viewport;
            controller.inputLayer = InputLayer.Layer0;
        }

        static void SetupEdLoader()
        {
            GameObject loader = new GameObject("EdLoader");
            WorldSerializerEd serializer = loader.AddComponent<WorldSerializerEd>();
            serializer.editorSettings = Settings();
            loader.AddComponent<EdLoader>().serializer = serializer;
            AdventureLevels.Frame(true, false, true);
        }

        /// <summary>The save and load window in the middle of the screen, titled "Level" in both languages.</summary>
        static SaveLoadSettingsEd_LanguageSwitcher SaveLoadSettings()
        {
            SaveLoadSettingsEd_LanguageSwitcher settings = GuiData.Switcher<SaveLoadSettingsEd_LanguageSwitcher, SaveLoadSettingsEd>();
            foreach (string language in new[] { "english", "german" })
            {
                // Each string must be the exact field name on the switcher. GetField returns null
                // for any other name, and the chained call then throws.
                GUIWindowSetup window = ((SaveLoadSettingsEd)typeof(SaveLoadSettingsEd_LanguageSwitcher).GetField(language).GetValue(settings)).window;
                window.Position = GuiData.Centered(400, 400);
                window.Content = new GUIContent("Level");
            }
            return settings;
        }

        /// <summary>The editor settings asset with its prefab map (file version "0.1").</summary>
        static EditorSettingsEd Settings()
        {
            return Engine.CreateAsset(() =>
            {
                PrefabMapDataEd data = new PrefabMapDataEd();
                data.data = new[]
                {
                    Entry("CubeSmall", false, false), Entry("Cube1x1", false, false), Entry("Cube2x2", false, false),
                    Entry("Goal", true, false), Entry("Start", false, true),
                };
                PrefabMapEd map = new PrefabMapEd();
                map.version = "0.1";
                map.prefabData = data;
                // The map is enabled only after its version and prefabData are set, so OnEnable
                // sees them, and before it is put into the settings.
                Enable(map);

                EditorSettingsEd settings = new EditorSettingsEd();
                settings.snapDistance = 6.0f;
                settings.currentPrefabMap = map;
                Enable(settings);
                return settings;
            });
        }

        static PrefabMapDataInternalEd Entry(string name, bool isGoal, bool isStart)
        {
            PrefabMapDataInternalEd entry = new PrefabMapDataInternalEd();
            entry.name = name;

            GameObject editorPrefab = new GameObject(name);
            editorPrefab.AddComponent<Collider>();
            entry.editorPrefab = editorPrefab.AddComponent<EntityEd>();
            entry.editorPrefab.isGoal = isGoal;
            entry.editorPrefab.isStart = isStart;

            // The game prefabs: a cube is a solid box; the goal a trigger with the game's VR Goal; the start marks
            // the place where the level frame spawns the ship.
            GameObject gamePrefab = new GameObject(name);
            // Cubes get a solid collider and the goal a trigger. The start gets no collider, so
            // nothing collides with it.
            if (isGoal)
            {
                gamePrefab.AddComponent<Collider>().isTrigger = true;
                Goal goal = gamePrefab.AddComponent<Goal>();
                goal.vr = true;
                goal.cameraTransform = new GameObject("Camera Position").transform;
                goal.cameraTransform.parent = gamePrefab.transform;
                // The camera position sits 10 units toward the viewer, the same z as the grid
                // camera.
                goal.cameraTransform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
            }
            else if (!isStart)
            {
                gamePrefab.AddComponent<Collider>();
            }
            entry.gamePrefab = gamePrefab;
            return entry;
        }

        /// <summary>Calls a data asset's OnEnable once its fields are set, as Unity does when it loads the asset.</summary>
        static void Enable(ScriptableObject asset)
        {
            // Only a non-public instance OnEnable is found. If the type has none, GetMethod
            // returns null and the Invoke throws.
            asset.GetType().GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(asset, null);
        }
    }
}

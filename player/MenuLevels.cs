/*
 * Builds the main menu scene when scene index 1 is loaded. SetupMainMenu creates the camera, an
 * audio manager and ten camera locators, configures the NewMainMenu component and its three
 * interface sounds, then adds the music, the ship builder, the ship selection and VR screens, the
 * clickable props, the cursor and the version label. The order matters where objects are shared:
 * the sounds and the ship builder are created before the screens that reuse them, and the
 * selection screen exists before the VR screen is handed a reference to it.
 */
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Level 1 "MainMenu": the menu's state machine (NewMainMenu) with its screens and the 3D props that lead
    /// to them, the camera locators it flies between, the music, the cursor and the version label.
    /// </summary>
    public static class MenuLevels
    {
        /// <summary>The version the label in the bottom right corner shows.</summary>
        public const string Version = "1.0 Demo";

        public static void Register()
        {
            // Scene index Levels.MainMenu, which is 1, is bound to SetupMainMenu.
            Engine.RegisterLevel(Levels.MainMenu, "MainMenu", SetupMainMenu);
        }

        static void SetupMainMenu()
        {
            Camera camera = Levels.Camera();
            // The camera starts at (0, 2, -10), which is the position of the first locator,
            // LocatorSplash.
            camera.transform.position = new Vector3(0, 2, -10);
            new GameObject("AudioManager").AddComponent<AudioEffectManagerComponent>();
            // The locators are placed 10 units apart along x at the camera's height and depth,
            // from LocatorSplash at x = 0 to LocatorVR at x = 90.
            string[] locators = { "Splash", "Main", "Adventure", "ShipBuilder", "Credits", "BrowseShips", "Settings", "Quit", "Leaderboard", "VR" };
            for (int i = 0; i < locators.Length; i++)
            {
                new GameObject("Locator" + locators[i]).transform.position = new Vector3(i * 10, 2, -10);
            }

            NewMainMenu menu = new GameObject("MainMenu").AddComponent<NewMainMenu>();
            menu.mTransitionTime = 1.0f;
            menu.mTransitionSlowTime = 1.5f;
            menu.MusicFadeTime = 1.0f;
            menu.DoubleClickTime = 0.3f;
            // The array has fourteen entries, as many as adventure scenes 2 to 15.
            menu.PickupCount = new[] { 3, 1, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            // The three interface sounds are 0.3 seconds long and are reused below by the
            // selection and VR screens instead of being copied.
            menu.AcceptSound = Levels.Sound("AcceptSound", null, 0.3f);
            menu.BackSound = Levels.Sound("BackSound", null, 0.3f);
            menu.SelectSound = Levels.Sound("SelectSound", null, 0.3f);
            MenuAssets.Fill(menu);

            Sound music = Levels.Sound("Music", null, 120.0f);
            // Levels.Sound was called without its music flag, so looping is switched on here by
            // hand while isMusic stays false.
            music.AudioSource.loop = true;
            music.gameObject.AddComponent<MusicHandler>();
            menu.Music = music;

            // The ship builder is created before the selection screen so the screen can be given
            // the same instance.
            menu.ShipBuilder = BuilderSetup.Create();
            ShipSelectionScreen selection = new GameObject("ShipSelectionScreen").AddComponent<ShipSelectionScreen>();
            selection.settingsLS = MenuAssets.ShipSelection();
            selection.shipBuilder = menu.ShipBuilder;
            selection.shipRenderPosition = new GameObject("ShipRenderPosition").transform;
            selection.moduleRenderPosition = new GameObject("ModuleRenderPosition").transform;
            selection.acceptSound = menu.AcceptSound;
            selection.backSound = menu.BackSound;
            menu.shipSelectionScreen = selection;

            // The VR screen holds references to both the menu and the selection screen, so both
            // must exist before this point.
            VRScreen vr = new GameObject("VRScreen").AddComponent<VRScreen>();
            vr.mainMenu = menu;
            vr.missions = MenuAssets.Missions();
            vr.shipSelectionScreen = selection;
            vr.acceptSound = menu.AcceptSound;
            vr.backSound = menu.BackSound;
            vr.selectSound = menu.SelectSound;
            vr.DisabledNoticeSettingsLS = MenuAssets.VRNotice();
            menu.VRScreen = vr;

            Props(menu);

            Cursor cursor = new GameObject("Cursor").AddComponent<Cursor>();
            cursor.CursorStyle = new GUIStyle("label");
            // All four cursor pictures are blank 32x32 textures.
            cursor.NormalCursor = Levels.Art("NormalCursor", 32, 32);
            cursor.CloneCursor = Levels.Art("CloneCursor", 32, 32);
            cursor.GroupCursor = Levels.Art("GroupCursor", 32, 32);
            cursor.GroupCloneCursor = Levels.Art("GroupCloneCursor", 32, 32);

            ShowVersion version = new GameObject("Version").AddComponent<ShowVersion>();
            // The label shows the Version constant declared above.
            version.Version = Version;
            version.Style = new GUIStyle("label");
        }

        /// <summary>The clickable props of the menu room: signpost, Ship-O-Matic, credits screen, blackboard, VR door.</summary>
        static void Props(NewMainMenu menu)
        {
            GameObject signpost = new GameObject("Signpost");
            signpost.AddComponent<Animation>();
            GoToAdventure adventure = signpost.AddComponent<GoToAdventure>();
            adventure.FadeStyle = new GUIStyle("box");
            menu.AdventureObject = adventure;

            // The particle emitter and the spinning light sit on their own child objects under the
            // machine.
            GameObject machine = new GameObject("ShipOMatic");
            GoToShipBuilder builder = machine.AddComponent<GoToShipBuilder>();
            builder.Particles = new GameObject("ShipOMaticParticles").AddComponent<ParticleEmitter>();
            builder.Particles.transform.parent = machine.transform;
            builder.SpinningLight = new GameObject("ShipOMaticLight").AddComponent<MeshRenderer>();
            builder.SpinningLight.transform.parent = machine.transform;

            GameObject screen = new GameObject("Screen1");
            screen.AddComponent<MeshRenderer>();
            GoToCredits credits = screen.AddComponent<GoToCredits>();
            credits.BlackScreen = Levels.Art("BlackScreen");
            credits.FadeInMovie = Movie("CreditsFadeIn");
            credits.CreditsMovie = new MovieSwitcher();
            credits.CreditsMovie.english = Movie("Credits");
            credits.CreditsMovie.german = Movie("CreditsGerman");
            credits.LogoLoop = Movie("LogoLoop");
            credits.DemoTrailer = Movie("DemoTrailer");
            credits.LogoLoopSound = Levels.Sound("LogoLoopSound", null, 5.0f);
            credits.CreditsSound = Levels.Sound("CreditsSound", null, 120.0f);
            credits.FadeInSound = Levels.Sound("FadeInSound", null, 2.0f);
            // Only the AudioSource of each new Sound is stored, but the Sound component stays on
            // its object.
            credits.EnterSound = Levels.Sound("CreditsEnterSound", null, 0.3f).AudioSource;
            credits.ExitSound = Levels.Sound("CreditsExitSound", null, 0.3f).AudioSource;

            GameObject blackboard = new GameObject("Blackboard");
            // The Animation component is added to the blackboard itself and handed straight to its
            // GoToLeaderboard.
            blackboard.AddComponent<GoToLeaderboard>().Animation = blackboard.AddComponent<Animation>();

            GameObject door = new GameObject("VRDoor");
            GoToVR vr = door.AddComponent<GoToVR>();
            // Three child cubes named VRCube1 to VRCube3, each with a MeshRenderer, are stored in
            // order under the door.
            vr.cubes = new Transform[3];
            for (int i = 0; i < vr.cubes.Length; i++)
            {
                GameObject cube = new GameObject("VRCube" + (i + 1));
                cube.AddComponent<MeshRenderer>();
                cube.transform.parent = door.transform;
                vr.cubes[i] = cube.transform;
            }
            vr.growthFactor = 1.2f;
            vr.highlightColor = Color.white;
        }

        /// <summary>A blank placeholder movie, three seconds long.</summary>
        public static MovieTexture Movie(string name)
        {
            MovieTexture movie = new MovieTexture();
            movie.name = name;
            // Every movie made here has the same fixed length of three seconds.
            movie.duration = 3.0f;
            return movie;
        }
    }
}

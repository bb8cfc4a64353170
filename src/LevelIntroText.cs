/*
 * Plays a typewriter-style chapter intro before a level loads, then loads that level while a
 * loading bar is drawn. The static ShowIntro stores the target level index, which survives the
 * scene change, and then loads the intro scene. Awake uses that index to pick this level's intro
 * data, and Start builds the widgets. Each Update reads input, reveals at most one more character
 * when the cooldown expires, and fades in the "press key" text once all of it is shown. A key
 * press after that starts the asynchronous load of the level.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Sound))]
public class LevelIntroText : MonoBehaviour
{
    /// <summary>
    /// Level indices below this have no intro entry, so index 2 maps to entry 0 of the intro
    /// arrays.
    /// </summary>
    private const int FirstLevelIndex = 2;
    /// <summary>
    /// Static so the value set by ShowIntro is still there after the intro scene loads and Awake
    /// runs.
    /// </summary>
    private static int levelIndex;
    /// <summary>
    /// Once set, both Update and StartLevel return early, so at most one DelayedLoad coroutine is
    /// started.
    /// </summary>
    private bool isLoading;
    private LevelIntroGlobalData globalSettings;
    private LevelIntroData settings;
    private EvtLabel guiHeading;
    private EvtLabel guiImage;
    private EvtLabel guiLevelText;
    private EvtLabel guiDoneText;
    private EvtColor guiDoneColor;
    /// <summary>
    /// Number of characters of settings.Text currently shown, from 0 up to Text.Length.
    /// </summary>
    private int charIndex;
    private float cooldown;
    /// <summary>
    /// Starts at 0 and grows without limit while the done text is visible; it becomes the alpha of
    /// the done text colour in UpdateGUI.
    /// </summary>
    private float doneTextAlpha;
    private bool fastForward;
    private Sound sound;
    private LoadingBar loadingBar;
    public LevelIntroGlobalData_LanguageSwitcher VignettesLS;

    public static void ShowIntro(int levelIndex)
    {
        // Clearing CurrentMissionData makes ShipSelectionScreen.currentShip use the campaign ship
        // rather than the VR ship.
        LevelIntroText.levelIndex = levelIndex;
        LevelMetaData.CurrentMissionData = null;
        Application.LoadLevel("LevelIntroText");
    }

    private void Awake()
    {
        if (globalSettings == null)
        {
            globalSettings = VignettesLS;
        }

        if (Demo.IsDemo)
        {
            // For example, level index 5 reads entry 3 of the demo or full intro array.
            settings = globalSettings.DemoLevelIntros[levelIndex - FirstLevelIndex];
        }
        else
        {
            settings = globalSettings.LevelIntros[levelIndex - FirstLevelIndex];
        }
        
        charIndex = 0;
        cooldown = 0;
        doneTextAlpha = 0;
        fastForward = false;
        isLoading = false;

        sound = GetComponent<Sound>();
    }


    private void Start()
    {
        CreateGUI();

        UpdateGUI();
    }

    private void Update()
    {
        if (isLoading)
        {
            return;
        }

        CheckInput();

        UpdateText();

        if (guiDoneText.enabled)
        {
            doneTextAlpha += globalSettings.DoneTextAlphaSpeed * Time.deltaTime;
        }

        UpdateGUI();
    }

    private void CheckInput()
    {
        // Holding any key plays the text at TextSpeedFastForward instead of TextSpeedNormal.
        fastForward = Input.anyKey;

        // This check comes before the skip branch, so the press that skips the text does not also
        // start the level in the same frame; a later key press does.
        if (guiDoneText.enabled && Input.anyKeyDown)
        {
            StartLevel();
        }

        if (Input.GetButtonDown("SkipLevelIntroText"))
        {
            // Jumping to the full length makes SetString drop the trailing underscore, and
            // UpdateText stops advancing because the done text is now enabled.
            charIndex = settings.Text.Length;
            SetString();
            
            guiDoneText.enabled = true;
        }
    }

    private void StartLevel()
    {
        if (isLoading)
        {
            return;
        }

        isLoading = true;

        StartCoroutine(DelayedLoad(levelIndex));
    }

    private IEnumerator DelayedLoad(int levelIndex)
    {
        // The animations and sound don't always get stoped and cause issues,
        // so I wait one frame.
        yield return null;

        // Assigning loadingBar here makes OnGUI start drawing it from this frame on.
        loadingBar = new LoadingBar();
        AsyncOperation loadingData = Application.LoadLevelAsync(levelIndex);

        loadingBar.Show(levelIndex, loadingData);

        while (!loadingData.isDone)
        {
            loadingBar.Update();
            yield return 0;
        }
    }

    private void OnGUI()
    {
        if (loadingBar != null)
        {
            loadingBar.OnGUI();
        }
    }

    /// <summary>
    /// Reveals one character per expired cooldown, so at most one per frame. For example, with
    /// TextSpeedNormal 20 each character waits 0.05 s. The cooldown is reset to a fresh interval
    /// rather than carried over.
    /// </summary>
    private void UpdateText()
    {
        cooldown -= Time.deltaTime;

        if (cooldown <= 0 && !guiDoneText.enabled)
        {
            charIndex += 1;
            SetString();

            if (fastForward)
            {
                cooldown = 1f / globalSettings.TextSpeedFastForward;
            }
            else
            {
                cooldown = 1f / globalSettings.TextSpeedNormal;

                PlayNormalSound();
            }

            // When the last character appears, the prompt is shown and the letter sound is
            // stopped, which also ends the fast-forward sound below.
            if (charIndex == settings.Text.Length)
            {
                guiDoneText.enabled = true;
                sound.Stop();
            }
        }
        if (fastForward && !guiDoneText.enabled)
        {
            PlayFastForwardSound();
        }
    }

    /// <summary>
    /// A '|' in the text becomes a line break, and an underscore cursor is added until the end is
    /// reached. For example, "Hi|there" with charIndex 3 shows "Hi", a newline and "_".
    /// </summary>
    private void SetString()
    {
        guiLevelText.content.text = settings.Text.Substring(0, charIndex);
        guiLevelText.content.text = guiLevelText.content.text.Replace('|', '\n');

        if (charIndex < settings.Text.Length)
        {
            guiLevelText.content.text += '_';
        }
    }

    private void PlayNormalSound()
    {
        // Restarts the clip when nothing is playing or when the fast-forward clip is active, so
        // switching speed swaps the sound at once.
        if (!sound.IsPlaying ||
            sound.ClipList == globalSettings.FastForwardSound)
        {
            sound.ClipList = globalSettings.LetterSound;
            sound.Play();
        }
    }

    private void PlayFastForwardSound()
    {
        if (!sound.IsPlaying ||
            sound.ClipList == globalSettings.LetterSound)
        {
            sound.ClipList = globalSettings.FastForwardSound;
            sound.Play();
        }
    }

    private void CreateGUI()
    {
        guiHeading = new EvtLabel();
        guiImage = new EvtLabel();
        guiLevelText = new EvtLabel();
        guiDoneText = new EvtLabel();
       
        int chapter;
        if (Demo.IsDemo)
        {
            // Heading number for level index 3 outside the demo is "2", appended to ChapterString.
            chapter = Demo.ConvertToLevelID(levelIndex) - 1;
        }
        else
        {
            chapter = levelIndex - 1;
        }

        guiHeading.content = new GUIContent(globalSettings.ChapterString.ToString() + chapter);
        guiImage.content = new GUIContent(settings.Image);
        guiLevelText.content = new GUIContent(string.Empty);
        guiDoneText.content = new GUIContent(globalSettings.PressKeyString);

        guiDoneColor = new EvtColor(guiDoneText);
        guiDoneColor.color = Color.white;

        // guiDoneText itself is never added to the widget manager; it is drawn through
        // guiDoneColor, and its enabled flag doubles as the "text finished" state.
        guiDoneText.enabled = false;

        EvtWidgetManager.AddWidget(guiImage);
        EvtWidgetManager.AddWidget(guiHeading);
        EvtWidgetManager.AddWidget(guiLevelText);
        EvtWidgetManager.AddWidget(guiDoneColor);
    }

    /// <summary>
    /// Runs every frame, so layout follows changes in screen size and in the text's height as it
    /// grows.
    /// </summary>
    private void UpdateGUI()
    {
        guiHeading.style = globalSettings.Skin.FindStyle("LevelIntroHeading");
        guiLevelText.style = globalSettings.Skin.FindStyle("LevelIntroText");
        // A fresh copy each call means the alpha change below affects only the done text and not
        // the shared LevelIntroText style.
        guiDoneText.style = new GUIStyle(guiLevelText.style);

        float centerX;
        float headingHeight;
        float textHeight;

        float doneTextWidth;
        float doneTextHeight;
        Color doneTextColor;

        centerX = EvtWidgetManager.Width / 2;

        headingHeight = guiHeading.style.CalcHeight(guiHeading.content, EvtWidgetManager.Width);
        guiHeading.position = new Rect(0, globalSettings.HeadingPositionY, EvtWidgetManager.Width, headingHeight);

        // Centres the image horizontally; with an odd int width the halving rounds down, for
        // example 301 gives 150.
        guiImage.position = new Rect(centerX - settings.Image.width / 2, globalSettings.ImagePositionY,
            settings.Image.width, settings.Image.height);

        textHeight = guiLevelText.style.CalcHeight(guiLevelText.content, globalSettings.TextWidth);
        guiLevelText.position = new Rect(centerX - globalSettings.TextWidth / 2, globalSettings.TextPositionY,
            globalSettings.TextWidth, textHeight);

        // Anchors the done text to the bottom-right corner, for example screen width 1024 and
        // DoneText width 200 give x 824.
        doneTextWidth = EvtWidgetManager.Width - globalSettings.DoneText.Width;
        doneTextHeight = EvtWidgetManager.Height - globalSettings.DoneText.Height;
        guiDoneText.position = new Rect(doneTextWidth, doneTextHeight,
            globalSettings.DoneText.Width, globalSettings.DoneText.Height);

        //The guiDoneText color should always be same as the text color
        doneTextColor = guiDoneText.style.normal.textColor;
        doneTextColor.a = doneTextAlpha;
        guiDoneText.style.normal.textColor = doneTextColor;
    }

    private void Hide()
    {
        EvtWidgetManager.RemoveWidget(guiLevelText);
        EvtWidgetManager.RemoveWidget(guiHeading);
        EvtWidgetManager.RemoveWidget(guiImage);
        EvtWidgetManager.RemoveWidget(guiDoneColor);
    }
}

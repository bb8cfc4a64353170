/*
 * Plays a movie texture chosen by the active language on this object's renderer, with its audio,
 * before a level. Every frame the object and the orthographic camera are resized so the movie
 * fills the screen's aspect ratio. A key press or the end of the movie goes on to the level,
 * either through the level intro text or directly.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour
{
    public bool ShowIntroText = true;
    public AudioSource AudioSource;
    public Camera MainCamera;
    public RenderSettingsConfig Settings;
    public int LevelToLoad;
    public MovieSwitcher Movie;
    MovieTexture movie;

    /// <summary>
    /// Uses the music volume unless it is zero, in which case the sound-effects volume is used
    /// instead.
    /// </summary>
    public static float GetMovieVolume()
    {
        if (Sound.MusicVolume > 0.0f)
        {
            return Sound.MusicVolume;
        }
        else
        {
            return Sound.SoundVolume;
        }
    }

    void Start()
    {
        // Uses MovieSwitcher's implicit conversion, which throws for a language it does not
        // handle.
        movie = (MovieTexture)Movie;
        renderer.material.mainTexture = movie;

        AudioSource.clip = movie.audioClip;
        AudioSource.volume = GetMovieVolume();
        // A rolloff of zero keeps the movie audio from being reduced by distance from the
        // listener.
        AudioSource.rolloffFactor = 0;
        AudioSource.Play();
        movie.Play();

        Settings.CopyToRenderSettings();

        transform.position = new Vector3(0, 0, 30);

        CalculateLetterBoxSize();
    }

    void Update()
    {
        CalculateLetterBoxSize();

        if (Input.anyKeyDown || !movie.isPlaying)
        {
            StartLevel();
        }
    }

    void StartLevel()
    {
        if (ShowIntroText)
        {
            LevelIntroText.ShowIntro(LevelToLoad);
        }
        else
        {
            Application.LoadLevel(LevelToLoad);
        }
    }

    /// <summary>
    /// Scales the object to the movie's pixel size and sets the camera to half the height that
    /// matches the screen ratio. For example, a 1280-wide movie gives height 720 and size 360 at
    /// 16:9, or 960 and 480 at 4:3, which adds bars above and below.
    /// </summary>
    void CalculateLetterBoxSize()
    {
        float width;
        float height;
        float wantedHeight;

        width = movie.width;
        height = movie.height;

        transform.localScale = new Vector3(width, height, 1);

        switch (EvtWidgetManager.AspectRatio)
        {
            case AspectRatio.A4_3:
                wantedHeight = width / 4 * 3;
                break;
            case AspectRatio.A16_10:
                wantedHeight = width / 16 * 10;
                break;
            case AspectRatio.A16_9:
                wantedHeight = width / 16 * 9;
                break;
            default:
                wantedHeight = width / 4 * 3;
                break;
        }

        MainCamera.orthographicSize = wantedHeight / 2;
    }
}

/// <summary>
/// Holds one movie per language for the inspector and yields the one for
/// CurrentLanguage.ActiveLanguage when converted to MovieTexture.
/// </summary>
[System.Serializable]
public class MovieSwitcher
{
    #region Warning about public fields next to ObsoleteAttribute... (U3034)
    [System.Obsolete("Do not use. For Unity access only.")]
    public MovieTexture english;
    [System.Obsolete("Do not use. For Unity access only.")]
    public MovieTexture german;
    #endregion

    public static implicit operator MovieTexture(MovieSwitcher source)
    {
        switch (CurrentLanguage.ActiveLanguage)
        {
            case Language.English:
                return source.english;
            case Language.German:
                return source.german;
            default:
                throw new System.Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
        }
    }
}

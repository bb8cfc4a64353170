/*
 * Drives the texture on the object named "Screen1" from the mouse and the NewMainMenu state,
 * switching between a black image, a fade-in movie, a looping logo movie and a longer movie.
 * Hovering in Main plays the fade-in. Once the fade-in has stopped playing, the next OnMouseOver
 * swaps to the looping logo, and leaving restores black unless credits are running. Clicking in
 * Main starts the long movie and puts the menu in Credits. Clicking again, or the menu leaving
 * Credits by any other route, returns the screen to black.
 */
using UnityEngine;

[AddComponentMenu("Menu/Goto Credits")]
public class GoToCredits : MonoBehaviour
{
    private NewMainMenu MainMenu;
    private GameObject Screen;

    public Texture BlackScreen;   

    private bool InCredits = false;
    private bool InFade = false;

    public MovieTexture FadeInMovie;
    public MovieSwitcher CreditsMovie;
    public MovieTexture LogoLoop;
    public MovieTexture DemoTrailer;
    MovieTexture LongMovie;

    public Sound LogoLoopSound;
    public Sound CreditsSound;
    public Sound FadeInSound;
    public AudioSource EnterSound;
    public AudioSource ExitSound;

    void Start()
    {
        // LongMovie is chosen once at start: the demo trailer when Demo.IsDemo, otherwise the
        // credits movie.
        if (Demo.IsDemo)
            LongMovie = DemoTrailer;
        else
            LongMovie = (MovieTexture)CreditsMovie;

        MainMenu = (NewMainMenu)GameObject.Find("MainMenu").GetComponent(typeof(NewMainMenu));
        Screen = GameObject.Find("Screen1");
    }

    void Update()
    {
        // Catches the menu leaving Credits through something other than a click here, so the
        // screen and the credits sound are still reset.
        if (InCredits
            && MainMenu.CurrentState != NewMainMenu.MenuState.Credits)
        {
            InCredits = false;

            Screen.renderer.material.SetTexture("_MainTex", BlackScreen);
            CreditsSound.Stop();
        }
    }

    void OnMouseDown()
    {
        if (InCredits == true)
        {
            InCredits = false;

            Screen.renderer.material.SetTexture("_MainTex", BlackScreen);

            MainMenu.SetState(NewMainMenu.MenuState.Main);
            CreditsSound.Stop();
            ExitSound.Play();
        }
        else if (MainMenu.CurrentState == NewMainMenu.MenuState.Main)
        {
            Screen.renderer.material.SetTexture("_MainTex", LongMovie);
            // Stopping before playing makes the long movie start from its beginning each time
            // credits open.
            LongMovie.Stop();
            LongMovie.Play();            

            LogoLoopSound.Stop();
            FadeInSound.Stop();
            CreditsSound.Play();

            MainMenu.SetState(NewMainMenu.MenuState.Credits);
            InCredits = true;
            InFade = false;
            EnterSound.Play();
        }
    }

    void OnMouseEnter()
    {
        if (MainMenu.CurrentState == NewMainMenu.MenuState.Main)
        {
            FadeInMovie.Stop();
            Screen.renderer.material.SetTexture("_MainTex", FadeInMovie);
            FadeInMovie.Play();
            FadeInSound.Play();
            InFade = true;
        }
    }

    void OnMouseOver()
    {
        if (MainMenu.CurrentState == NewMainMenu.MenuState.Main
            && InFade
            && InCredits == false 
            && FadeInMovie.isPlaying == false)
        {
            InFade = false;

            Screen.renderer.material.SetTexture("_MainTex", LogoLoop);
            LogoLoop.loop = true;
            LogoLoop.Play();
            LogoLoopSound.Play();
        }
    }

    void OnMouseExit()
    {
        if (InCredits == false)
        {
            Screen.renderer.material.SetTexture("_MainTex", BlackScreen);
            InFade = false;

            FadeInMovie.Stop();
            FadeInSound.Stop();
            LogoLoop.Stop();
            LogoLoopSound.Stop();
        }
    }
}

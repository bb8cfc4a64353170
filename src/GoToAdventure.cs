/*
 * Makes a main-menu object react to the mouse: hovering grows it and plays the "swing" animation
 * on the object named "Signpost", and clicking enters the adventure menu. Scaling happens in
 * Update only while NewMainMenu is in its Main state, steered by the mGrow flag that the enter and
 * exit handlers set. When level 3 is not yet unlocked, a click instead runs a coroutine that fades
 * the screen to black through OnGUI and then loads the "Level1Movie" scene.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Menu/Goto Adventure")]
public class GoToAdventure : MonoBehaviour
{
    private Vector3 mStartScale;
    private Vector3 mGrowScale;
    private bool mGrow;
    private NewMainMenu mMainMenu;

    private GameObject mParent;

    public float mGrowSpeed = 1.03f;

    private bool showFade = false;
    public GUIStyle FadeStyle;
    public Color fadeColor;

    void Start()
    {
        mParent = GameObject.Find("Signpost");

        mStartScale = transform.localScale;
        // The hover target is 15% larger than the start scale; Update compares vector magnitudes,
        // not single components, against it.
        mGrowScale = mStartScale * 1.15f;
        mMainMenu = (NewMainMenu)GameObject.Find("MainMenu").GetComponent(typeof(NewMainMenu));
    }

    void Update()
    {
        if (mMainMenu.CurrentState == NewMainMenu.MenuState.Main)
        {
            if (mGrow)
            {
                // Scale changes uniformly from the x component by mGrowSpeed per second. From a
                // start of (1,1,1) at the default 1.03, reaching 1.15 takes about 0.15 / 1.03 ≈
                // 0.15 s. An overshoot on the last step is snapped to mGrowScale on the next
                // frame.
                if (transform.localScale.magnitude < mGrowScale.magnitude)
                {
                    float x = transform.localScale.x;

                    x += mGrowSpeed * Time.deltaTime;

                    transform.localScale = new Vector3(x, x, x);
                }
                else
                {
                    transform.localScale = mGrowScale;
                }
            }
            else
            {
                if (transform.localScale.magnitude > mStartScale.magnitude)
                {
                    float x = transform.localScale.x;

                    x -= mGrowSpeed * Time.deltaTime;

                    transform.localScale = new Vector3(x, x, x);
                }
                else
                {
                    transform.localScale = mStartScale;
                }
            }
        }
    }

    void OnGUI()
    {
        if (showFade)
        {
            // Saves and restores GUI.color so the fade tint does not carry into any later OnGUI
            // drawing.
            Color c = GUI.color;
            GUI.color = fadeColor;
            Rect r = new Rect(0,0,Screen.width, Screen.height);

            GUI.Label(r, GUIContent.none, FadeStyle);
                                
            GUI.color = c;
        }
    }

    void OnMouseDown()
    {
        GoToAdventureScreen();
    }

    public void GoToAdventureScreen()
    {
        // Level 3 being unlocked decides between opening the adventure menu directly and starting
        // a new adventure that ends by loading the "Level1Movie" scene.
        if (mMainMenu.CurrentState == NewMainMenu.MenuState.Main)
        {
            if(Profiles.IsLevelUnlocked(3))
            {
                mMainMenu.SetState(NewMainMenu.MenuState.Adventure);

                mMainMenu.AcceptSound.Play();
            }
            else
            {
                StartCoroutine(BeginNewAdventure());
            }
        }
    }

    IEnumerator BeginNewAdventure()
    {
        mMainMenu.SetState(NewMainMenu.MenuState.Adventure);

        mMainMenu.AcceptSound.Play();

        mMainMenu.HideAll();

        showFade = true;
        StartCoroutine(mMainMenu.FadeMusic());

        // Passes black at alpha 0 and alpha 1, a duration of 0.75, and the member name "fadeColor"
        // to CoHelper.LerpMember. The scene load waits for that coroutine to finish.
        yield return StartCoroutine(CoHelper.LerpMember(new Color(0f, 0f, 0f, 0f),
                                                        new Color(0f, 0f, 0f, 1f),
                                                         0.75f, this, "fadeColor"));
        GameTimer.Visible = Profiles.UseTimer();
        Application.LoadLevel("Level1Movie");
    }

    void OnMouseEnter()
    {
        if (mMainMenu.CurrentState == NewMainMenu.MenuState.Main)
        {
            mGrow = true;
        }
    }

    void OnMouseExit()
    {
        if (mMainMenu.CurrentState == NewMainMenu.MenuState.Main)
        {
            mGrow = false;
        }
    }

    void OnMouseOver()
    {
        if (mMainMenu.CurrentState == NewMainMenu.MenuState.Main)
        {
            mParent.animation.Play("swing");
        }
    }
}

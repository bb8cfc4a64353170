/*
 * Opens the leaderboard menu when this object is clicked while NewMainMenu is in Main, and plays
 * the menu's accept sound. The "BlackBoard" animation on the linked Animation plays while the
 * pointer is over the object.
 */
using UnityEngine;

public class GoToLeaderboard : MonoBehaviour
{
    public Animation Animation;

    private Vector3 mStartScale;
    private Vector3 mGrowScale;
    private bool mGrow;
    private NewMainMenu mScript;
    private bool changeScale;

    public float mGrowSpeed = 1.1f;

    void Start()
    {
        mScript = (NewMainMenu)GameObject.Find("MainMenu").GetComponent(typeof(NewMainMenu));
    }

    void Update()
    {
        if (changeScale)
        {
            if (mGrow)
            {
                if (transform.localScale.magnitude < mGrowScale.magnitude)
                {
                    Vector3 scale = transform.localScale;

                    scale.y += mGrowSpeed * Time.deltaTime;

                    transform.localScale = scale;
                }
                else
                {
                    transform.localScale = mGrowScale;
                    changeScale = false;
                }
            }
            else
            {
                if (transform.localScale.magnitude > mStartScale.magnitude)
                {
                    Vector3 scale = transform.localScale;

                    scale.y -= mGrowSpeed * Time.deltaTime;

                    transform.localScale = scale;
                }
                else
                {
                    transform.localScale = mStartScale;
                    changeScale = false;
                }
            }
        }
    }

    /// <summary>
    /// Only a click in Main changes state. mGrow is cleared at the same time, so the hover flag
    /// does not stay set after the menu switches away.
    /// </summary>
    void OnMouseDown()
    {
        if (mScript.CurrentState == NewMainMenu.MenuState.Main)
        {
            mScript.SetState(NewMainMenu.MenuState.Leaderboard);
            mGrow = false;
            mScript.AcceptSound.Play();
        }
    }

    /// <summary>
    /// Enter and exit only change mGrow in Main, so moving the pointer while another menu state is
    /// active leaves the last value in place.
    /// </summary>
    void OnMouseEnter()
    {
        if (mScript.CurrentState == NewMainMenu.MenuState.Main)
        {
            mGrow = true;
        }
    }

    void OnMouseExit()
    {
        if (mScript.CurrentState == NewMainMenu.MenuState.Main)
        {
            mGrow = false;
        }
    }

    /// <summary>
    /// OnMouseOver is called every frame the pointer stays over the collider, so this request
    /// repeats for as long as the hover lasts in Main.
    /// </summary>
    void OnMouseOver()
    {
        if (mScript.CurrentState == NewMainMenu.MenuState.Main)
        {
            Animation.Play("BlackBoard");
        }
    }
}

/*
 * A menu object that opens the ship builder when clicked in NewMainMenu's Main state, but only if
 * the selected profile has level 4 unlocked. Update rechecks the profile every frame. When
 * unlocked, it turns on particle emission and a spinning light. When locked, it turns them off and
 * snaps the object back to its start scale. Hover sets changeScale along with a direction in
 * mGrow, and Update moves the scale uniformly by mGrowSpeed per second until it reaches the 15%
 * larger scale or the start scale, then clears changeScale.
 */
using UnityEngine;

[AddComponentMenu("Menu/Goto Ship Builder")]
public class GoToShipBuilder : MonoBehaviour
{
    public ParticleEmitter Particles;
    public MeshRenderer SpinningLight;


    private Vector3 mStartScale;
    private Vector3 mGrowScale;
    private bool mGrow;
    private NewMainMenu mScript;

    private bool shipbuilderUnlocked;
    private bool changeScale;

    public float mGrowSpeed = 1.1f;

    void Start()
    {
        mStartScale = transform.localScale;
        mGrowScale = mStartScale * 1.15f;
        mScript = (NewMainMenu)GameObject.Find("MainMenu").GetComponent(typeof(NewMainMenu));
        // changeScale starts false, so Update leaves the scale alone until the first hover.
        changeScale = false;
    }

    void Update()
    {
        CheckProfile();

        if (changeScale == true)
        {
            if (mGrow)
            {
                // From a start scale of (1,1,1) at the default 1.1, x reaches 1.15 in about 0.15 /
                // 1.1 ≈ 0.14 s. An overshoot is snapped to mGrowScale on the next frame, which
                // also ends the animation.
                if (transform.localScale.magnitude < mGrowScale.magnitude)
                {
                    float x = transform.localScale.x;

                    x += mGrowSpeed * Time.deltaTime;

                    transform.localScale = new Vector3(x, x, x);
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
                    float x = transform.localScale.x;

                    x -= mGrowSpeed * Time.deltaTime;

                    transform.localScale = new Vector3(x, x, x);
                }
                else
                {
                    transform.localScale = mStartScale;
                    changeScale = false;
                }
            }
        }
    }


    void OnMouseDown()
    {
        if (mScript.CurrentState == NewMainMenu.MenuState.Main && shipbuilderUnlocked)
        {
            mScript.SetState(NewMainMenu.MenuState.ShipBuilder);
            mGrow = false;
            mScript.AcceptSound.Play();
        }
    }

    void OnMouseEnter()
    {
        if (mScript.CurrentState == NewMainMenu.MenuState.Main && shipbuilderUnlocked)
        {
            mGrow = true;
            changeScale = true;
        }
    }

    void OnMouseExit()
    {
        if (mScript.CurrentState == NewMainMenu.MenuState.Main)
        {
            mGrow = false;
            changeScale = true;
        }
    }

    void CheckProfile()
    {
        // With no profile selected, the builder counts as locked.
        if (Profiles.SelectedProfile != null)
        {
            shipbuilderUnlocked = Profiles.IsLevelUnlocked(4);
        }
        else
            shipbuilderUnlocked = false;

        if (shipbuilderUnlocked)
        {
            Particles.emit = true;
            SpinningLight.enabled = true;
        }
        else
        {
            mGrow = false;
            Particles.emit = false;
            SpinningLight.enabled = false;
            transform.localScale = mStartScale;
        }
    }
}

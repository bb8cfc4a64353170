/*
 * Fades the scene fog color from its Start value to NewColor at FadeSpeed per second once anything
 * enters this object's trigger.
 */
using UnityEngine;

public class SetFog : MonoBehaviour
{
    public Color NewColor;
    public float FadeSpeed = 1;

    internal Color OldColor;
    internal Color CurrentColor;
    internal bool DoFade;
    internal float FadeCounter;

    // Use this for initialization
    void Start()
    {
        OldColor = RenderSettings.fogColor;
        CurrentColor = OldColor;
    }

    // Update is called once per frame
    void Update()
    {
        if (DoFade)
        {
            if (FadeCounter < 1)
            {
                FadeCounter += Time.deltaTime * FadeSpeed;
                CurrentColor = Color.Lerp(OldColor, NewColor, FadeCounter);
                RenderSettings.fogColor = CurrentColor;
            }
            else
            {
                DoFade = false;
                FadeCounter = 0;
                // Swapping the endpoints makes the next trigger fade back. Color.Lerp clamps, so a
                // finished fade sits exactly on its target.
                NewColor = OldColor;
                OldColor = CurrentColor;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        DoFade = true;
    }
}

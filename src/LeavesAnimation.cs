/*
 * Makes a leaf object fall at FallSpeed per second while blending its child renderers from
 * material1 toward material2, and destroys it once the blend passes 1. Start randomizes its height
 * and idle-animation phase so that copies fall out of step.
 */
using UnityEngine;

public class LeavesAnimation : MonoBehaviour
{
    public Material material1;
    public Material material2;

    internal Renderer[] Renderers;

    internal float LerpPosition;
    private int LerpTimer;

    public float FallSpeed = 10;
    public float FadeSpeed = 0.1f;

    private void Start()
    {
        Renderers = gameObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in Renderers)
        {
            rend.material = material1;
        }

        gameObject.transform.Translate(Vector3.up * Random.Range(-10, 10));

        animation["idle"].time = Random.Range(0, animation["idle"].length);
    }

    void FixedUpdate()
    {
        gameObject.transform.Translate(Vector3.down * Time.deltaTime * FallSpeed);

        LerpPosition += FadeSpeed * Time.deltaTime;

        // The blend and the destroy check run only on every eleventh fixed step, as the counter
        // climbs from 0 to 10 before it resets.
        if (LerpTimer < 10)
        {
            LerpTimer += 1;
        }
        else
        {
            LerpTimer = 0;

            foreach (Renderer rend in Renderers)
            {
                rend.material.Lerp(material1, material2, LerpPosition);
            }

            if (LerpPosition > 1)
            {
                Destroy(gameObject);
            }
        }
    }
}

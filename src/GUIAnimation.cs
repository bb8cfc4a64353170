/*
 * Plays an array of textures as a flip-book. Update advances a fractional frame counter by FPS
 * times frame time and wraps it, and CurrentFrame truncates the counter to an index.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIAnimation
{
    public Texture2D[] Frames;
    private float currentFrame = 0;
    public float FPS = 10;

    public Texture2D CurrentFrame
    {
        get { return Frames[(int) currentFrame]; }
    }

    public bool Playing = true;

    public int Width
    {
        get
        {
            if(Frames == null || Frames.Length == 0)
                throw new InvalidOperationException("No frames was assigned to the animation");

            return Frames[0].width;
        }
    }

    public int Height
    {
        get
        {
            if(Frames == null || Frames.Length == 0)
                throw new InvalidOperationException("No frames was assigned to the animation");
            
            return Frames[0].height;
        }
    }

    public GUIAnimation Clone()
    {
        GUIAnimation result = new GUIAnimation();
        result.currentFrame = 0;
        result.FPS = FPS;
        // Frames is an array reference, so the clone shares the same textures; only the playback
        // position starts fresh.
        result.Frames = Frames;
        result.Playing = Playing;
        return result;
    }

    public void Update()
    {
        if(Playing)
        {
            currentFrame += FPS * Time.deltaTime;
            if(currentFrame >= Frames.Length)
            {
                // The float remainder keeps the fraction: with 4 frames, 4.3 becomes 0.3.
                currentFrame %= Frames.Length;
            }
        }
    }
}

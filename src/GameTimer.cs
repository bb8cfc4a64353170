using System;
using UnityEngine;

/// <summary>
/// The run timer of a level: counts game time (Time.time) from Reset, leaving out the spans it was paused.
/// </summary>
public static class GameTimer
{
    /// <summary>
    /// If true the HUD shows the timer.
    /// </summary>
    public static bool Visible;

    private static float startTime;
    private static float pausedTime;
    private static float pauseStart;
    private static bool paused;

    /// <summary>
    /// Starts counting from zero.
    /// </summary>
    public static void Reset()
    {
        startTime = Time.time;
        pausedTime = 0.0f;
        paused = false;
    }

    /// <summary>
    /// Stops the timer until Resume is called.
    /// </summary>
    public static void Pause()
    {
        if (!paused)
        {
            pauseStart = Time.time;
            paused = true;
        }
    }

    /// <summary>
    /// Lets a paused timer count again.
    /// </summary>
    public static void Resume()
    {
        if (paused)
        {
            pausedTime += Time.time - pauseStart;
            paused = false;
        }
    }

    /// <summary>
    /// The time counted since the last Reset.
    /// </summary>
    public static TimeSpan ToTimeSpan()
    {
        float now = paused ? pauseStart : Time.time;
        return TimeSpan.FromSeconds(now - startTime - pausedTime);
    }
}

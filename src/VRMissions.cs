using UnityEngine;

public class VRMissions : ScriptableObject
{
    public GUISVRMissions_LanguageSwitcher missionsTextLS = null;
    /// <summary>
    /// Static so callers can read the texts without an instance. It is null until Initialize runs.
    /// </summary>
    private static GUISVRMissions missionsText = null;

    /// <summary>
    /// Gets the Missions texts.
    /// </summary>
    /// <value>
    /// The missions text.
    /// </value>
    public static GUISVRMissions MissionsText
    {
        get { return missionsText; }
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <remarks>
    /// Call after languages a Switched, from main menu and ingame
    /// </remarks>
    public void Initialize()
    {
        // Replaces the shared texts with this instance's switcher, so the last call wins.
        missionsText = missionsTextLS;
    }
}

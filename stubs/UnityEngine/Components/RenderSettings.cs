// Stand-in for the Unity engine (UnityEngine): RenderSettings, QualitySettings and Light, data only (nothing is drawn); see README.
namespace UnityEngine
{
    public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

    /// <summary>The scene's fog, ambient light, skybox, halo and flare settings.</summary>
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1.0f);
        public static Material skybox { get; set; }
        public static float haloStrength { get; set; } = 0.5f;
        public static float flareStrength { get; set; } = 1.0f;
    }

    /// <summary>The graphics quality level.</summary>
    public static class QualitySettings
    {
        public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
    }

    /// <summary>A light: its color, intensity and range are kept.</summary>
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1.0f;
        public float range { get; set; } = 10.0f;
    }
}

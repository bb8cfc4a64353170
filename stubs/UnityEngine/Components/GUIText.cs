// Stand-in for the Unity engine (UnityEngine): GUIText, data only (nothing is drawn); see README.
namespace UnityEngine
{
    /// <summary>A screen text: its text and font material are kept.</summary>
    public class GUIText : Behaviour
    {
        Material fontMaterial;

        public string text { get; set; } = string.Empty;

        /// <summary>The font material, made on first get.</summary>
        public Material material
        {
            get
            {
                if (fontMaterial == null)
                {
                    fontMaterial = new Material(string.Empty);
                    fontMaterial.name = "Font Material";
                }
                return fontMaterial;
            }
            set { fontMaterial = value; }
        }
    }
}

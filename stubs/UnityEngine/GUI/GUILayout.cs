// Stand-in for the Unity engine (UnityEngine): GUILayout and GUILayoutOption (top-down in the current group), plain and working; see README.
namespace UnityEngine
{
    /// <summary>Automatic layout: each control goes below the previous one in the current group.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// Sizes come from the content alone; Unity's GUILayout stretches these controls to the
        /// group's width.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUIContent content = new GUIContent(text);
            GUI.Label(GUIHost.LayoutRect(GUI.skin.label, content, options), content, GUI.skin.label);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUIContent content = new GUIContent(text);
            return GUI.Button(GUIHost.LayoutRect(GUI.skin.button, content, options), content, GUI.skin.button);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            GUIContent content = new GUIContent(text);
            return GUI.Toggle(GUIHost.LayoutRect(GUI.skin.toggle, content, options), value, content, GUI.skin.toggle);
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.fixedWidth, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.fixedHeight, height); }
    }

    /// <summary>A size given to a GUILayout control.</summary>
    public sealed class GUILayoutOption
    {
        internal const int fixedWidth = 0;
        internal const int fixedHeight = 1;
        internal readonly int type;
        internal readonly float value;

        internal GUILayoutOption(int type, float value)
        {
            this.type = type;
            this.value = value;
        }
    }
}

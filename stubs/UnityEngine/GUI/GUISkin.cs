// Stand-in for the Unity engine (UnityEngine): GUISkin, plain and working; see README.
using System;

namespace UnityEngine
{
    /// <summary>A set of named GUIStyles; GUI.skin is the one controls use.</summary>
    [Serializable]
    public class GUISkin : ScriptableObject
    {
        static GUISkin s_Default;

        [SerializeField] GUIStyle m_box = Named("box");
        [SerializeField] GUIStyle m_button = Named("button");
        [SerializeField] GUIStyle m_toggle = Named("toggle");
        [SerializeField] GUIStyle m_label = Named("label");
        [SerializeField] GUIStyle m_textField = Named("textfield");
        [SerializeField] GUIStyle m_window = Named("window");
        [SerializeField] GUIStyle m_horizontalSlider = Named("horizontalslider");
        [SerializeField] GUIStyle m_horizontalSliderThumb = Named("horizontalsliderthumb");
        [SerializeField] GUIStyle m_verticalSlider = Named("verticalslider");
        [SerializeField] GUIStyle m_verticalSliderThumb = Named("verticalsliderthumb");
        [SerializeField] GUIStyle m_horizontalScrollbar = Named("horizontalscrollbar");
        [SerializeField] GUIStyle m_verticalScrollbar = Named("verticalscrollbar");
        [SerializeField] GUIStyle m_ScrollView = Named("scrollview");
        [SerializeField] GUIStyle[] m_CustomStyles = new GUIStyle[0];

        static GUIStyle Named(string name)
        {
            GUIStyle s = new GUIStyle();
            s.name = name;
            return s;
        }

        public GUIStyle box { get { return m_box; } set { m_box = value; } }
        public GUIStyle button { get { return m_button; } set { m_button = value; } }
        public GUIStyle toggle { get { return m_toggle; } set { m_toggle = value; } }
        public GUIStyle label { get { return m_label; } set { m_label = value; } }
        public GUIStyle textField { get { return m_textField; } set { m_textField = value; } }
        public GUIStyle window { get { return m_window; } set { m_window = value; } }
        public GUIStyle horizontalSlider { get { return m_horizontalSlider; } set { m_horizontalSlider = value; } }
        public GUIStyle horizontalSliderThumb { get { return m_horizontalSliderThumb; } set { m_horizontalSliderThumb = value; } }
        public GUIStyle verticalSlider { get { return m_verticalSlider; } set { m_verticalSlider = value; } }
        public GUIStyle verticalSliderThumb { get { return m_verticalSliderThumb; } set { m_verticalSliderThumb = value; } }
        public GUIStyle horizontalScrollbar { get { return m_horizontalScrollbar; } set { m_horizontalScrollbar = value; } }
        public GUIStyle verticalScrollbar { get { return m_verticalScrollbar; } set { m_verticalScrollbar = value; } }
        public GUIStyle scrollView { get { return m_ScrollView; } set { m_ScrollView = value; } }
        public GUIStyle[] customStyles { get { return m_CustomStyles; } set { m_CustomStyles = value; } }

        /// <summary>The style of that name (case-insensitive): a custom style, else a built-in one; null if none.</summary>
        public GUIStyle FindStyle(string styleName)
        {
            if (string.IsNullOrEmpty(styleName))
            {
                return null;
            }
            if (m_CustomStyles != null)
            {
                for (int i = m_CustomStyles.Length - 1; i >= 0; i--)
                {
                    if (m_CustomStyles[i] != null && string.Equals(m_CustomStyles[i].name, styleName, StringComparison.OrdinalIgnoreCase))
                    {
                        return m_CustomStyles[i];
                    }
                }
            }
            switch (styleName.ToLowerInvariant())
            {
                case "box": return m_box;
                case "button": return m_button;
                case "toggle": return m_toggle;
                case "label": return m_label;
                case "textfield": return m_textField;
                case "window": return m_window;
                case "horizontalslider": return m_horizontalSlider;
                case "horizontalsliderthumb": return m_horizontalSliderThumb;
                case "verticalslider": return m_verticalSlider;
                case "verticalsliderthumb": return m_verticalSliderThumb;
                case "horizontalscrollbar": return m_horizontalScrollbar;
                case "verticalscrollbar": return m_verticalScrollbar;
                case "scrollview": return m_ScrollView;
                default: return null;
            }
        }

        /// <summary>The style of that name; logs an error and returns GUIStyle.none when there is none.</summary>
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style = FindStyle(styleName);
            if (style != null)
            {
                return style;
            }
            Debug.LogError("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : "<called outside OnGUI>"));
            return GUIStyle.none;
        }

        /// <summary>The built-in skin GUI.skin falls back to.</summary>
        internal static GUISkin Default
        {
            get
            {
                if (s_Default == null)
                {
                    // The default skin here is built entirely in code. It sets only padding,
                    // margins, alignment, white normal text and a few fixed sizes. It has no
                    // background textures or font, while Unity's built-in skin is an asset that
                    // comes with textures.
                    GUISkin s = new GUISkin();
                    s.name = "GameSkin";
                    Set(s.m_box, 4, 4, TextAnchor.UpperCenter);
                    Set(s.m_button, 6, 4, TextAnchor.MiddleCenter);
                    s.m_button.padding = new RectOffset(6, 6, 3, 3);
                    Set(s.m_toggle, 0, 4, TextAnchor.UpperLeft);
                    s.m_toggle.padding = new RectOffset(15, 0, 3, 0);
                    Set(s.m_label, 2, 4, TextAnchor.UpperLeft);
                    s.m_label.wordWrap = true;
                    Set(s.m_textField, 3, 4, TextAnchor.UpperLeft);
                    Set(s.m_window, 8, 0, TextAnchor.UpperCenter);
                    s.m_window.padding = new RectOffset(8, 8, 18, 8);
                    Set(s.m_horizontalSlider, 0, 4, TextAnchor.MiddleCenter);
                    s.m_horizontalSlider.fixedHeight = 12.0f;
                    Set(s.m_horizontalSliderThumb, 0, 0, TextAnchor.MiddleCenter);
                    s.m_horizontalSliderThumb.fixedWidth = 10.0f;
                    Set(s.m_verticalSlider, 0, 4, TextAnchor.MiddleCenter);
                    s.m_verticalSlider.fixedWidth = 12.0f;
                    Set(s.m_verticalSliderThumb, 0, 0, TextAnchor.MiddleCenter);
                    s.m_verticalSliderThumb.fixedHeight = 10.0f;
                    s.m_horizontalScrollbar.fixedHeight = 15.0f;
                    s.m_verticalScrollbar.fixedWidth = 15.0f;
                    s_Default = s;
                }
                return s_Default;
            }
        }

        static void Set(GUIStyle style, int padding, int margin, TextAnchor alignment)
        {
            style.padding = new RectOffset(padding, padding, padding, padding);
            style.margin = new RectOffset(margin, margin, margin, margin);
            style.alignment = alignment;
            style.normal.textColor = Color.white;
        }
    }
}

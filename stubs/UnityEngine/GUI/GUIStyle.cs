// Stand-in for the Unity engine (UnityEngine): GUIStyle and GUIStyleState (a plain text metric), plain and working; see README.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The look of a control in one state: background and text color.</summary>
    [Serializable]
    public class GUIStyleState
    {
        [SerializeField]
        Texture2D m_Background;
        [SerializeField]
        Color m_TextColor = Color.black;

        public Texture2D background { get { return m_Background; } set { m_Background = value; } }
        public Color textColor { get { return m_TextColor; } set { m_TextColor = value; } }

        internal GUIStyleState Copy()
        {
            GUIStyleState s = new GUIStyleState();
            s.m_Background = m_Background;
            s.m_TextColor = m_TextColor;
            return s;
        }
    }

    /// <summary>How a control looks and measures. Text metric: each char is 0.55 x fontSize wide (fontSize 0 is 13).</summary>
    [Serializable]
    public sealed class GUIStyle
    {
        static GUIStyle s_None;

        [SerializeField] string m_Name = string.Empty;
        [SerializeField] GUIStyleState m_Normal = new GUIStyleState();
        [SerializeField] GUIStyleState m_Hover = new GUIStyleState();
        [SerializeField] GUIStyleState m_Active = new GUIStyleState();
        [SerializeField] GUIStyleState m_Focused = new GUIStyleState();
        [SerializeField] GUIStyleState m_OnNormal = new GUIStyleState();
        [SerializeField] GUIStyleState m_OnHover = new GUIStyleState();
        [SerializeField] GUIStyleState m_OnActive = new GUIStyleState();
        [SerializeField] RectOffset m_Padding = new RectOffset();
        [SerializeField] RectOffset m_Margin = new RectOffset();
        [SerializeField] RectOffset m_Border = new RectOffset();
        [SerializeField] RectOffset m_Overflow = new RectOffset();
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] ImagePosition m_ImagePosition;
        [SerializeField] bool m_WordWrap;
        [SerializeField] int m_FontSize;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] bool m_StretchWidth = true;
        [SerializeField] bool m_StretchHeight;
        [SerializeField] float m_FixedWidth;
        [SerializeField] float m_FixedHeight;
        [SerializeField] Vector2 m_ContentOffset;

        public GUIStyle()
        {
        }

        /// <summary>A copy of the current skin's style of that name, or an empty style of that name.</summary>
        public GUIStyle(string styleName)
        {
            GUIStyle found = GUI.skin.FindStyle(styleName);
            if (found != null)
            {
                CopyFrom(found);
            }
            m_Name = styleName ?? string.Empty;
        }

        public GUIStyle(GUIStyle other)
        {
            CopyFrom(other ?? none);
        }

        void CopyFrom(GUIStyle o)
        {
            foreach (FieldInfo f in typeof(GUIStyle).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                object v = f.GetValue(o);
                GUIStyleState state = v as GUIStyleState;
                RectOffset r = v as RectOffset;
                f.SetValue(this, state != null ? state.Copy() : r != null ? new RectOffset(r.left, r.right, r.top, r.bottom) : v);
            }
        }

        public static GUIStyle none
        {
            get { return s_None ?? (s_None = new GUIStyle()); }
        }

        public static implicit operator GUIStyle(string str)
        {
            return GUI.skin.GetStyle(str);
        }

        public string name { get { return m_Name; } set { m_Name = value; } }
        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
        public GUIStyleState hover { get { return m_Hover; } set { m_Hover = value; } }
        public GUIStyleState active { get { return m_Active; } set { m_Active = value; } }
        public GUIStyleState focused { get { return m_Focused; } set { m_Focused = value; } }
        public GUIStyleState onNormal { get { return m_OnNormal; } set { m_OnNormal = value; } }
        public GUIStyleState onHover { get { return m_OnHover; } set { m_OnHover = value; } }
        public GUIStyleState onActive { get { return m_OnActive; } set { m_OnActive = value; } }
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
        public RectOffset margin { get { return m_Margin; } set { m_Margin = value; } }
        public RectOffset border { get { return m_Border; } set { m_Border = value; } }
        public RectOffset overflow { get { return m_Overflow; } set { m_Overflow = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public ImagePosition imagePosition { get { return m_ImagePosition; } set { m_ImagePosition = value; } }
        public bool wordWrap { get { return m_WordWrap; } set { m_WordWrap = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public bool stretchWidth { get { return m_StretchWidth; } set { m_StretchWidth = value; } }
        public bool stretchHeight { get { return m_StretchHeight; } set { m_StretchHeight = value; } }
        public float fixedWidth { get { return m_FixedWidth; } set { m_FixedWidth = value; } }
        public float fixedHeight { get { return m_FixedHeight; } set { m_FixedHeight = value; } }
        public Vector2 contentOffset { get { return m_ContentOffset; } set { m_ContentOffset = value; } }

        public float lineHeight
        {
            get { return m_FontSize > 0 ? m_FontSize * 1.2f : 16.0f; }
        }

        /// <summary>
        /// Unity measures text with the font's real glyph sizes, but this stub uses a flat metric.
        /// With fontSize 0, each char is 0.55 × 13 = 7.15 px wide and a line is 16 px high, so
        /// "Hello" measures 35.75 × 16 before padding.
        /// </summary>
        float CharWidth
        {
            get { return 0.55f * (m_FontSize > 0 ? m_FontSize : 13); }
        }

        /// <summary>Width and height of the content, without wrapping, plus padding.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string text = content == null ? null : content.text;
            Texture image = content == null ? null : content.image;
            string[] lines = (text ?? string.Empty).Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            float w = longest * CharWidth;
            float h = lines.Length * lineHeight;
            if (image != null && m_ImagePosition != ImagePosition.TextOnly)
            {
                if (m_ImagePosition == ImagePosition.ImageOnly || string.IsNullOrEmpty(text))
                {
                    w = image.width;
                    h = image.height;
                }
                else if (m_ImagePosition == ImagePosition.ImageAbove)
                {
                    w = Math.Max(w, image.width);
                    h += image.height;
                }
                else
                {
                    w += image.width;
                    h = Math.Max(h, image.height);
                }
            }
            w += m_Padding.horizontal;
            h += m_Padding.vertical;
            return new Vector2(m_FixedWidth > 0.0f ? m_FixedWidth : w, m_FixedHeight > 0.0f ? m_FixedHeight : h);
        }

        /// <summary>Height of the content at that width (wrapped when wordWrap), plus padding.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            if (m_FixedHeight > 0.0f)
            {
                return m_FixedHeight;
            }
            string text = content == null ? null : content.text;
            Texture image = content == null ? null : content.image;
            bool hasImage = image != null && m_ImagePosition != ImagePosition.TextOnly;
            if (hasImage && (m_ImagePosition == ImagePosition.ImageOnly || string.IsNullOrEmpty(text)))
            {
                return image.height + m_Padding.vertical;
            }
            float textWidth = width - m_Padding.horizontal - (hasImage && m_ImagePosition == ImagePosition.ImageLeft ? image.width : 0);
            int maxChars = Math.Max(1, (int)Math.Floor(textWidth / CharWidth + 1e-4f));
            int count = 0;
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                count += m_WordWrap ? WrappedLines(line, maxChars) : 1;
            }
            float h = count * lineHeight;
            if (hasImage)
            {
                h = m_ImagePosition == ImagePosition.ImageAbove ? h + image.height : Math.Max(h, image.height);
            }
            return h + m_Padding.vertical;
        }

        /// <summary>
        /// Wrapping here counts characters, not glyph widths as in Unity. Words are split on single
        /// spaces, and a word longer than maxChars is cut every maxChars chars. With maxChars 10,
        /// "aaaaaaaaaaaaaaa bb" gives 2 lines: the 15-char word takes 2 lines and leaves 5, then
        /// "bb" fits because 5 + 1 + 2 = 8.
        /// </summary>
        static int WrappedLines(string line, int maxChars)
        {
            int count = 1;
            int current = 0;
            foreach (string word in line.Split(' '))
            {
                if (current > 0 && current + 1 + word.Length <= maxChars)
                {
                    current += 1 + word.Length;
                    continue;
                }
                if (current > 0)
                {
                    count++;
                }
                int length = word.Length;
                while (length > maxChars)
                {
                    length -= maxChars;
                    count++;
                }
                current = length;
            }
            return count;
        }

        public override string ToString()
        {
            return "GUIStyle '" + m_Name + "'";
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): GUI, the immediate-mode controls (recorded, not drawn), plain and working; see README.
namespace UnityEngine
{
    /// <summary>Immediate-mode GUI controls; each is recorded by GUIHost and answers the frame's click or typed text.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        internal static Color s_Color = Color.white;
        internal static Color s_BackgroundColor = Color.white;
        internal static Color s_ContentColor = Color.white;
        internal static Matrix4x4 s_Matrix = Matrix4x4.identity;
        internal static bool s_Enabled = true;
        internal static bool s_Changed;
        internal static int s_Depth;
        internal static GUISkin s_Skin;
        internal static string s_Tooltip = string.Empty;

        public static Color color { get { return s_Color; } set { s_Color = value; } }
        public static Color backgroundColor { get { return s_BackgroundColor; } set { s_BackgroundColor = value; } }
        public static Color contentColor { get { return s_ContentColor; } set { s_ContentColor = value; } }
        public static Matrix4x4 matrix { get { return s_Matrix; } set { s_Matrix = value; } }
        public static bool enabled { get { return s_Enabled; } set { s_Enabled = value; } }
        public static bool changed { get { return s_Changed; } set { s_Changed = value; } }
        public static int depth { get { return s_Depth; } set { s_Depth = value; } }
        public static string tooltip { get { return s_Tooltip; } set { s_Tooltip = value ?? string.Empty; } }

        /// <summary>The skin controls use; null sets the built-in one.</summary>
        public static GUISkin skin
        {
            get { return s_Skin != null ? s_Skin : GUISkin.Default; }
            set { s_Skin = value; }
        }

        public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
        public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), skin.label); }
        public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, new GUIContent(image), style); }
        /// <summary>
        /// The style is ignored in this stub, as in the style overloads of Box, Button,
        /// RepeatButton, Toggle, Toolbar and TextField: only the kind of control, its rect and its
        /// content reach GUIHost. Unity draws and lays out the control with the style.
        /// </summary>
        public static void Label(Rect position, GUIContent content, GUIStyle style) { GUIHost.Draw("Label", position, content); }

        public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }
        public static void Box(Rect position, Texture image) { Box(position, new GUIContent(image), skin.box); }
        public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, new GUIContent(image), style); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { GUIHost.Draw("Box", position, content); }

        public static void DrawTexture(Rect position, Texture image) { GUIHost.Draw("DrawTexture", position, new GUIContent(image)); }

        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
        public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return GUIHost.Button("Button", position, content); }

        public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, new GUIContent(text), skin.button); }
        public static bool RepeatButton(Rect position, Texture image) { return RepeatButton(position, new GUIContent(image), skin.button); }
        public static bool RepeatButton(Rect position, GUIContent content) { return RepeatButton(position, content, skin.button); }
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return RepeatButton(position, new GUIContent(text), style); }
        public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return RepeatButton(position, new GUIContent(image), style); }
        public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style) { return GUIHost.Button("RepeatButton", position, content); }

        public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, new GUIContent(text), skin.toggle); }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, skin.toggle); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, new GUIContent(text), style); }
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return GUIHost.Toggle(position, value, content); }

        public static int Toolbar(Rect position, int selected, string[] texts) { return Toolbar(position, selected, Contents(texts), skin.button); }
        public static int Toolbar(Rect position, int selected, GUIContent[] contents) { return Toolbar(position, selected, contents, skin.button); }
        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Toolbar(position, selected, Contents(texts), style); }
        public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style) { return GUIHost.Toolbar(position, selected, contents); }

        static GUIContent[] Contents(string[] texts)
        {
            if (texts == null)
            {
                return null;
            }
            GUIContent[] contents = new GUIContent[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                contents[i] = new GUIContent(texts[i]);
            }
            return contents;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
        }

        /// <summary>
        /// The slider and thumb styles are ignored in this stub, and in VerticalSlider too, whereas
        /// Unity draws and sizes the slider with them.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            return GUIHost.Slider(true, position, value, leftValue, rightValue);
        }

        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
        {
            return VerticalSlider(position, value, topValue, bottomValue, skin.verticalSlider, skin.verticalSliderThumb);
        }

        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
        {
            return GUIHost.Slider(false, position, value, topValue, bottomValue);
        }

        public static string TextField(Rect position, string text) { return TextField(position, text, -1, skin.textField); }
        public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, skin.textField); }
        public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return GUIHost.TextField(position, text, maxLength); }

        /// <summary>Names the next control drawn, for FocusControl and GetNameOfFocusedControl.</summary>
        public static void SetNextControlName(string name) { GUIHost.nextControlName = name; }

        /// <summary>Gives keyboard focus to the control named so; an empty name takes focus away.</summary>
        public static void FocusControl(string name)
        {
            GUIHost.focusName = string.IsNullOrEmpty(name) ? null : name;
            GUIHost.focusField = 0;
        }

        public static string GetNameOfFocusedControl() { return GUIHost.NameOfFocusedControl(); }

        public static void FocusWindow(int windowID) { GUIHost.BringWindowToFront(windowID); }
        public static void BringWindowToFront(int windowID) { GUIHost.BringWindowToFront(windowID); }
        public static void BringWindowToBack(int windowID) { GUIHost.BringWindowToBack(windowID); }

        /// <summary>A window: func runs after this OnGUI returns, in window-local coordinates. Returns the rect (no dragging).</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, new GUIContent(text), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, new GUIContent(text), style); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style) { return GUIHost.Window(id, clientRect, func, content, style); }

        /// <summary>
        /// Both overloads are empty in this stub. In Unity they let the user drag the window, by
        /// the whole window or by the given rect, so here the rect that Window returns never moves.
        /// </summary>
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }

        public static void BeginGroup(Rect position) { BeginGroup(position, GUIStyle.none); }
        public static void BeginGroup(Rect position, GUIStyle style) { GUIHost.BeginGroup("Group", position, Vector2.zero, style); }
        public static void EndGroup() { GUIHost.EndGroup(); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return BeginScrollView(position, scrollPosition, viewRect, false, false, skin.horizontalScrollbar, skin.verticalScrollbar);
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, skin.horizontalScrollbar, skin.verticalScrollbar);
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            return BeginScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar);
        }

        /// <summary>Content is offset by -scrollPosition and clipped to position; the scroll position comes back unchanged.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            // The two alwaysShow flags and both scrollbar styles are ignored, so no scrollbar is
            // shown or takes room inside position, as one can in Unity.
            GUIHost.BeginGroup("ScrollView", position, scrollPosition + new Vector2(viewRect.x, viewRect.y), GUIStyle.none);
            return scrollPosition;
        }

        public static void EndScrollView() { GUIHost.EndGroup(); }
    }
}

// Stand-in for the Unity engine (UnityEngine): the GUI host that runs the OnGUI passes, answers the click and typed text and records the controls, plain and working; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>Runs each frame's OnGUI passes, routes the click and typed text to controls, and keeps what was drawn.</summary>
    public static class GUIHost
    {
        /// <summary>A group, scroll view or window: local origin and clip rect, both before GUI.matrix.</summary>
        internal sealed class Clip
        {
            public Vector2 offset, layout;
            public Rect rect;
            public bool clipped;
        }

        /// <summary>A window: its rects, z-order place, last tooltip, and the GUI state of its pending call.</summary>
        internal sealed class WindowState
        {
            public MonoBehaviour owner;
            public int id, frame;
            public Rect rect, screenRect;
            public string tooltip = string.Empty;
            public bool ran, enabled;
            public GUI.WindowFunction func;
            public GUIContent title;
            public GUIStyle style;
            public Matrix4x4 matrix;
            public Color color, backgroundColor, contentColor;
            public GUISkin skin;
        }

        static readonly List<GUIRecord> records = new List<GUIRecord>();
        static readonly List<Clip> clips = new List<Clip> { new Clip() };
        static readonly List<WindowState> windows = new List<WindowState>();
        static readonly List<WindowState> pending = new List<WindowState>();
        static GUIRecord[] lastFrame = new GUIRecord[0];
        static Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();
        static int frame;
        static MonoBehaviour owner;
        static WindowState window, target;
        static int clipBase = 1;
        static Vector2? click;
        static string typed, carried;
        static Vector2 lastClick;
        static float lastClickTime = float.NegativeInfinity;
        static Vector2 mouse;
        static int fieldCount;
        static bool focusSeen, focusSeenInLayout;

        internal static int focusField;
        internal static string focusName;
        internal static string nextControlName;

        /// <summary>What the last frame drew, in draw order.</summary>
        public static IReadOnlyList<GUIRecord> LastFrame
        {
            get { return lastFrame; }
        }

        /// <summary>
        /// Each frame gets only two passes here: Layout, then one of MouseDown, KeyDown or Repaint.
        /// Unity runs a Layout before each input event and a Repaint every frame. So in a frame
        /// with a click or typing, the records come from the input pass, not from a Repaint.
        /// </summary>
        internal static void RunFrame(List<KeyValuePair<MonoBehaviour, Action>> calls, Vector2? click, string typed)
        {
            frame++;
            string text = (carried ?? string.Empty) + (typed ?? string.Empty);
            carried = null;
            // Typed text that arrives in the same frame as a click is held back to the next frame,
            // so the click can move focus first. Unity instead delivers each key as its own
            // KeyDown event.
            if (click.HasValue && text.Length > 0)
            {
                carried = text;
                text = string.Empty;
            }
            GUIHost.click = click;
            GUIHost.typed = text.Length > 0 ? text : null;
            mouse = click ?? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            int clickCount = 0;
            if (click.HasValue)
            {
                float now = Time.realtimeSinceStartup;
                clickCount = click.Value == lastClick && now - lastClickTime <= 0.3f + 1e-4f ? 2 : 1;
                lastClick = click.Value;
                lastClickTime = now;
            }
            Dictionary<MonoBehaviour, int> known = new Dictionary<MonoBehaviour, int>();
            foreach (KeyValuePair<MonoBehaviour, Action> call in calls)
            {
                int depth;
                known[call.Key] = depths.TryGetValue(call.Key, out depth) ? depth : 0;
            }
            depths = known;
            target = null;

            RunPass(calls, EventType.Layout, 0);
            focusSeenInLayout = focusSeen;
            EventType type = EventType.Repaint;
            if (click.HasValue)
            {
                type = EventType.MouseDown;
                for (int i = windows.Count - 1; i >= 0 && target == null; i--)
                {
                    if (windows[i].frame == frame && windows[i].screenRect.Contains(click.Value))
                    {
                        target = windows[i];
                    }
                }
                if (target != null)
                {
                    ToFront(target);
                }
            }
            else if (GUIHost.typed != null)
            {
                type = EventType.KeyDown;
            }
            RunPass(calls, type, clickCount);

            windows.RemoveAll(w => w.frame != frame);
            foreach (GUIRecord r in records)
            {
                r.z = r.window == null ? -1 : windows.IndexOf(r.window);
            }
            lastFrame = records.ToArray();
            records.Clear();
            Event.current = null;
            target = null;
            GUIHost.click = null;
            GUIHost.typed = null;
        }

        static void RunPass(List<KeyValuePair<MonoBehaviour, Action>> calls, EventType type, int clickCount)
        {
            records.Clear();
            fieldCount = 0;
            focusSeen = false;
            Event e = new Event();
            e.type = type;
            e.screenMouse = mouse;
            e.clickCount = clickCount;
            Event.current = e;
            foreach (KeyValuePair<MonoBehaviour, Action> call in calls.OrderByDescending(c => depths[c.Key]).ToArray())
            {
                owner = call.Key;
                pending.Clear();
                ResetState();
                call.Value();
                depths[call.Key] = GUI.depth;
                RunWindows();
            }
            owner = null;
            ResetState();
        }

        static void ResetState()
        {
            GUI.s_Color = Color.white;
            GUI.s_BackgroundColor = Color.white;
            GUI.s_ContentColor = Color.white;
            GUI.s_Matrix = Matrix4x4.identity;
            GUI.s_Enabled = true;
            GUI.s_Changed = false;
            GUI.s_Depth = 0;
            GUI.s_Skin = null;
            GUI.s_Tooltip = string.Empty;
            clips.Clear();
            clips.Add(new Clip());
            clipBase = 1;
            window = null;
            nextControlName = null;
        }

        static void RunWindows()
        {
            while (true)
            {
                WindowState next = null;
                foreach (WindowState w in pending)
                {
                    if (!w.ran && (next == null || windows.IndexOf(w) < windows.IndexOf(next)))
                    {
                        next = w;
                    }
                }
                if (next == null)
                {
                    break;
                }
                next.ran = true;
                RunWindow(next);
            }
            pending.Clear();
            ResetState();
        }

        static void RunWindow(WindowState w)
        {
            ResetState();
            GUI.s_Matrix = w.matrix;
            GUI.s_Color = w.color;
            GUI.s_BackgroundColor = w.backgroundColor;
            GUI.s_ContentColor = w.contentColor;
            GUI.s_Enabled = w.enabled;
            GUI.s_Skin = w.skin;
            window = w;
            Draw("Window", w.rect, w.title);
            RectOffset padding = w.style.padding ?? new RectOffset();
            clips.Add(new Clip { offset = new Vector2(w.rect.x, w.rect.y), rect = w.rect, clipped = true, layout = new Vector2(padding.left, padding.top) });
            clipBase = 2;
            GUI.s_Tooltip = string.Empty;
            try
            {
                if (w.func != null)
                {
                    w.func(w.id);
                }
            }
            catch (Exception ex)
            {
                Engine.Report(ex);
            }
            w.tooltip = GUI.s_Tooltip;
            if (Event.current.type == EventType.MouseDown && w == target)
            {
                Event.current.Use();
            }
        }

        // ---- windows

        internal static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, GUIContent title, GUIStyle style)
        {
            CheckOnGUI();
            WindowState w = windows.FirstOrDefault(x => x.owner == owner && x.id == id);
            if (w == null)
            {
                w = new WindowState { owner = owner, id = id };
                windows.Add(w);
            }
            w.frame = frame;
            w.rect = clientRect;
            w.screenRect = Transform(GUI.s_Matrix, clientRect);
            w.func = func;
            w.title = title ?? GUIContent.none;
            w.style = style ?? GUIStyle.none;
            w.matrix = GUI.s_Matrix;
            w.color = GUI.s_Color;
            w.backgroundColor = GUI.s_BackgroundColor;
            w.contentColor = GUI.s_ContentColor;
            w.enabled = GUI.s_Enabled;
            w.skin = GUI.s_Skin;
            if (!pending.Contains(w))
            {
                pending.Add(w);
                w.ran = false;
            }
            if (w.tooltip.Length > 0)
            {
                GUI.s_Tooltip = w.tooltip;
            }
            return clientRect;
        }

        static WindowState WindowFor(int id)
        {
            WindowState w = windows.FirstOrDefault(x => x.owner == owner && x.id == id);
            if (w == null && owner == null)
            {
                w = windows.FirstOrDefault(x => x.id == id);
            }
            if (w == null && owner != null)
            {
                w = new WindowState { owner = owner, id = id, frame = frame };
                windows.Add(w);
            }
            return w;
        }

        static void ToFront(WindowState w)
        {
            windows.Remove(w);
            windows.Add(w);
        }

        internal static void BringWindowToFront(int id)
        {
            WindowState w = WindowFor(id);
            if (w != null)
            {
                ToFront(w);
            }
        }

        internal static void BringWindowToBack(int id)
        {
            WindowState w = WindowFor(id);
            if (w != null)
            {
                windows.Remove(w);
                windows.Insert(0, w);
            }
        }

        // ---- coordinates

        static Clip Top
        {
            get { return clips[clips.Count - 1]; }
        }

        internal static Vector2 Unclip(Vector2 local)
        {
            return local + Top.offset;
        }

        internal static Vector2 GUIToScreen(Vector2 local)
        {
            return GUI.s_Matrix.MultiplyPoint3x4(Unclip(local));
        }

        internal static Vector2 ScreenToGUI(Vector2 screen)
        {
            return (Vector2)GUI.s_Matrix.inverse.MultiplyPoint3x4(screen) - Top.offset;
        }

        /// <summary>A local rect in screen pixels: through the groups, clipped by them, then GUI.matrix.</summary>
        static Rect ToScreen(Rect local)
        {
            Clip c = Top;
            Rect r = new Rect(local.x + c.offset.x, local.y + c.offset.y, local.width, local.height);
            return Transform(GUI.s_Matrix, c.clipped ? Intersect(r, c.rect) : r);
        }

        static Rect Intersect(Rect a, Rect b)
        {
            float x0 = Mathf.Clamp(a.xMin, b.xMin, b.xMax);
            float y0 = Mathf.Clamp(a.yMin, b.yMin, b.yMax);
            float x1 = Math.Max(x0, Mathf.Clamp(a.xMax, b.xMin, b.xMax));
            float y1 = Math.Max(y0, Mathf.Clamp(a.yMax, b.yMin, b.yMax));
            return Rect.MinMaxRect(x0, y0, x1, y1);
        }

        /// <summary>
        /// A rotated or skewed GUI.matrix turns the rect into its axis-aligned bounding box, so
        /// clicks are tested against that box here. Unity tests them against the transformed shape.
        /// </summary>
        static Rect Transform(Matrix4x4 m, Rect r)
        {
            Vector3 a = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0.0f));
            Vector3 b = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin, 0.0f));
            Vector3 c = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax, 0.0f));
            Vector3 d = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0.0f));
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x, c.x, d.x), Mathf.Min(a.y, b.y, c.y, d.y), Mathf.Max(a.x, b.x, c.x, d.x), Mathf.Max(a.y, b.y, c.y, d.y));
        }

        // ---- groups

        internal static void BeginGroup(string kind, Rect position, Vector2 scroll, GUIStyle style)
        {
            Draw(kind, position, GUIContent.none);
            Clip c = Top;
            Rect abs = new Rect(position.x + c.offset.x, position.y + c.offset.y, position.width, position.height);
            RectOffset padding = style != null && style.padding != null ? style.padding : new RectOffset();
            clips.Add(new Clip
            {
                offset = new Vector2(abs.x - scroll.x, abs.y - scroll.y),
                rect = c.clipped ? Intersect(abs, c.rect) : abs,
                clipped = true,
                layout = new Vector2(padding.left, padding.top),
            });
        }

        internal static void EndGroup()
        {
            CheckOnGUI();
            if (clips.Count <= clipBase)
            {
                Debug.LogError("GUI Error: You are popping more GUIClips than you pushed. Make sure they are balanced.");
                return;
            }
            clips.RemoveAt(clips.Count - 1);
        }

        /// <summary>The next GUILayout rect in the current group, top-down.</summary>
        internal static Rect LayoutRect(GUIStyle style, GUIContent content, GUILayoutOption[] options)
        {
            // Only fixed width and fixed height options are applied, and rects just stack downward
            // in the group. Other options such as ExpandWidth are ignored here, unlike in Unity's
            // layout.
            CheckOnGUI();
            Vector2 size = style.CalcSize(content);
            if (options != null)
            {
                foreach (GUILayoutOption option in options)
                {
                    if (option != null && option.type == GUILayoutOption.fixedWidth)
                    {
                        size.x = option.value;
                    }
                    else if (option != null && option.type == GUILayoutOption.fixedHeight)
                    {
                        size.y = option.value;
                    }
                }
            }
            Clip c = Top;
            Rect r = new Rect(c.layout.x + style.margin.left, c.layout.y + style.margin.top, size.x, size.y);
            c.layout.y = r.yMax + style.margin.bottom;
            return r;
        }

        // ---- controls

        static void CheckOnGUI()
        {
            if (Event.current == null)
            {
                throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
            }
        }

        /// <summary>Records a control and sets GUI.tooltip when the mouse is over it.</summary>
        internal static GUIRecord Draw(string kind, Rect position, GUIContent content)
        {
            CheckOnGUI();
            content = content ?? GUIContent.none;
            Rect screen = ToScreen(position);
            Texture image = content.image;
            GUIRecord r = new GUIRecord(kind, content.text, content.tooltip, image != null ? image.name : null, screen, GUI.s_Enabled, window != null ? window.id : -1);
            r.window = window;
            r.order = records.Count;
            r.name = nextControlName;
            nextControlName = null;
            records.Add(r);
            if (r.Tooltip.Length > 0 && screen.Contains(mouse))
            {
                GUI.s_Tooltip = r.Tooltip;
            }
            return r;
        }

        /// <summary>True when this pass' click lands on the control and it may answer; the click is then used.</summary>
        internal static bool Hit(GUIRecord r)
        {
            Event e = Event.current;
            if (e.type != EventType.MouseDown || !GUI.s_Enabled || window != target || !click.HasValue || !r.Rect.Contains(click.Value))
            {
                return false;
            }
            e.Use();
            return true;
        }

        /// <summary>
        /// A button fires on the MouseDown pass here. Unity's button returns true on the mouse-up
        /// that follows a press on it.
        /// </summary>
        internal static bool Button(string kind, Rect position, GUIContent content)
        {
            if (Hit(Draw(kind, position, content)))
            {
                GUI.s_Changed = true;
                return true;
            }
            return false;
        }

        internal static bool Toggle(Rect position, bool value, GUIContent content)
        {
            GUIRecord r = Draw("Toggle", position, content);
            if (Hit(r))
            {
                value = !value;
                GUI.s_Changed = true;
            }
            r.state = value ? "on" : null;
            return value;
        }

        internal static int Toolbar(Rect position, int selected, GUIContent[] contents)
        {
            int n = contents == null ? 0 : contents.Length;
            GUIRecord[] cells = new GUIRecord[n];
            for (int i = 0; i < n; i++)
            {
                float w = position.width / n;
                cells[i] = Draw("Toolbar", new Rect(position.x + i * w, position.y, w, position.height), contents[i]);
                if (Hit(cells[i]))
                {
                    selected = i;
                    GUI.s_Changed = true;
                }
            }
            if (selected >= 0 && selected < n)
            {
                cells[selected].state = "on";
            }
            return selected;
        }

        /// <summary>
        /// A click sets the value at once to the clicked point. There is no dragging here, while
        /// Unity's slider follows MouseDrag events.
        /// </summary>
        internal static float Slider(bool horizontal, Rect position, float value, float start, float end)
        {
            GUIRecord r = Draw(horizontal ? "HorizontalSlider" : "VerticalSlider", position, GUIContent.none);
            if (Hit(r))
            {
                Vector2 p = Event.current.mousePosition;
                float t = horizontal ? (p.x - position.x) / position.width : (p.y - position.y) / position.height;
                value = start + Mathf.Clamp01(t) * (end - start);
                GUI.s_Changed = true;
            }
            r.state = "value=" + GUIRecord.Number(value);
            return value;
        }

        internal static string TextField(Rect position, string text, int maxLength)
        {
            text = text ?? string.Empty;
            GUIRecord r = Draw("TextField", position, new GUIContent(text));
            int id = ++fieldCount;
            bool focused = focusName != null ? r.name == focusName : focusField == id;
            // Typed text goes to the focused field. When no field had focus in the Layout pass, it
            // goes to the first enabled text field the pass reaches, since e.Use() then stops
            // later fields. Unity sends keys only to the control with keyboard focus.
            Event e = Event.current;
            if (Hit(r))
            {
                focused = true;
                focusName = r.name;
            }
            else if (e.type == EventType.KeyDown && typed != null && GUI.s_Enabled && (focused || !focusSeenInLayout))
            {
                focused = true;
                focusName = r.name;
                StringBuilder sb = new StringBuilder(text);
                foreach (char ch in typed)
                {
                    // There is no caret: a backspace removes the last character and newlines are
                    // dropped, so editing happens only at the end of the text. Unity's text field
                    // edits at the cursor.
                    if (ch == '\b')
                    {
                        sb.Length = Math.Max(0, sb.Length - 1);
                    }
                    else if (ch != '\n' && ch != '\r')
                    {
                        sb.Append(ch);
                    }
                }
                if (maxLength >= 0 && sb.Length > maxLength)
                {
                    sb.Length = maxLength;
                }
                text = sb.ToString();
                r.Text = text;
                GUI.s_Changed = true;
                e.Use();
            }
            if (focused)
            {
                focusField = id;
                focusSeen = true;
                r.state = "focused";
            }
            return text;
        }

        internal static string NameOfFocusedControl()
        {
            return focusName != null && (focusSeen || focusSeenInLayout) ? focusName : string.Empty;
        }

        // ---- the Player's queries

        /// <summary>The control of the last frame that showed the text (content, tooltip, tooltip after a prefix char, then substring); top-most first.</summary>
        public static GUIRecord Find(string text)
        {
            if (text == null)
            {
                return null;
            }
            for (int level = 0; level < 8; level++)
            {
                GUIRecord best = null;
                foreach (GUIRecord r in lastFrame)
                {
                    if (Clickable(r) == level < 4 && Matches(r, text, level % 4) && (best == null || Above(r, best)))
                    {
                        best = r;
                    }
                }
                if (best != null)
                {
                    return best;
                }
            }
            return null;
        }

        /// <summary>Controls that answer a click come before what only shows text (labels, boxes, tooltips).</summary>
        static bool Clickable(GUIRecord r)
        {
            switch (r.Kind)
            {
                case "Button": case "RepeatButton": case "Toggle": case "Toolbar": case "TextField": case "HorizontalSlider": case "VerticalSlider":
                    return true;
                default:
                    return false;
            }
        }

        static bool Matches(GUIRecord r, string text, int level)
        {
            switch (level)
            {
                case 0: return r.Text == text;
                case 1: return r.Tooltip == text;
                case 2: return r.Tooltip.Length > 1 && !char.IsLetterOrDigit(r.Tooltip[0]) && r.Tooltip.Substring(1) == text;
                default:
                    return text.Length > 0 && (r.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || r.Tooltip.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            }
        }

        static bool Above(GUIRecord a, GUIRecord b)
        {
            if ((a.Window >= 0) != (b.Window >= 0))
            {
                return a.Window >= 0;
            }
            if (a.z != b.z)
            {
                return a.z > b.z;
            }
            return a.order > b.order;
        }
    }
}

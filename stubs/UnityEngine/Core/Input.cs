// Stand-in for the Unity engine (UnityEngine): Input, fed by the host; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keys, mouse and the virtual buttons and axes of the input settings.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAfter = new HashSet<KeyCode>();
        static readonly Dictionary<string, List<InputSetting>> settings = new Dictionary<string, List<InputSetting>>();
        static Vector2? nextClick;
        static string nextTyped;
        static Vector3 mouse = new Vector3(-1.0f, -1.0f, 0.0f);

        internal static Vector2? clickPoint;
        internal static string typedText;

        internal static void SetSettings(IEnumerable<InputSetting> table)
        {
            settings.Clear();
            foreach (InputSetting s in table)
            {
                List<InputSetting> list;
                if (!settings.TryGetValue(s.name, out list))
                {
                    settings[s.name] = list = new List<InputSetting>();
                }
                list.Add(s);
            }
        }

        internal static void Press(KeyCode key)
        {
            nextDown.Add(key);
            releaseAfter.Add(key);
        }

        internal static void Hold(KeyCode key)
        {
            nextDown.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            nextUp.Add(key);
        }

        internal static void Click(Vector2 guiPoint)
        {
            nextClick = guiPoint;
            Press(KeyCode.Mouse0);
        }

        internal static void Type(string text)
        {
            nextTyped = (nextTyped ?? string.Empty) + text;
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in nextUp)
            {
                if (held.Remove(k))
                {
                    up.Add(k);
                }
            }
            nextUp.Clear();
            foreach (KeyCode k in nextDown)
            {
                if (held.Add(k))
                {
                    down.Add(k);
                }
            }
            nextDown.Clear();
            foreach (KeyCode k in releaseAfter)
            {
                if (down.Contains(k))
                {
                    nextUp.Add(k);
                }
            }
            releaseAfter.RemoveWhere(k => down.Contains(k));
            clickPoint = nextClick;
            nextClick = null;
            if (clickPoint.HasValue)
            {
                // The pointer moves only on a queued click and otherwise stays where it was,
                // starting at -1, -1, whereas Unity follows the real cursor every frame. A click's
                // GUI point has its origin at the top left and is flipped against Screen.height,
                // so y = 10 on a 600-pixel screen gives 590.
                mouse = new Vector3(clickPoint.Value.x, Screen.height - clickPoint.Value.y, 0.0f);
            }
            typedText = nextTyped;
            nextTyped = null;
        }

        /// <summary>Screen coordinates, origin bottom-left.</summary>
        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        static List<InputSetting> Setting(string name)
        {
            List<InputSetting> list;
            if (!settings.TryGetValue(name, out list))
            {
                throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
            }
            return list;
        }

        static bool Any(string name, HashSet<KeyCode> keys)
        {
            foreach (InputSetting s in Setting(name))
            {
                if ((s.positiveButton != KeyCode.None && keys.Contains(s.positiveButton)) || (s.altPositiveButton != KeyCode.None && keys.Contains(s.altPositiveButton)))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool GetButton(string buttonName) { return Any(buttonName, held); }
        public static bool GetButtonDown(string buttonName) { return Any(buttonName, down); }
        public static bool GetButtonUp(string buttonName) { return Any(buttonName, up); }

        /// <summary>-1, 0 or 1 from the axis' keys (the stand-in has no analog input).</summary>
        public static float GetAxis(string axisName)
        {
            // Unity eases GetAxis toward this value by the axis' sensitivity and gravity, but this
            // stub returns it at once, so GetAxisRaw below gives the same result.
            float value = 0.0f;
            foreach (InputSetting s in Setting(axisName))
            {
                if (held.Contains(s.positiveButton) || held.Contains(s.altPositiveButton))
                {
                    value += 1.0f;
                }
                if (held.Contains(s.negativeButton) || held.Contains(s.altNegativeButton))
                {
                    value -= 1.0f;
                }
            }
            return Mathf.Clamp(value, -1.0f, 1.0f);
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }
    }
}

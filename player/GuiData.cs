/*
 * Builds filled GUI data objects by reflection. Asset creates a ScriptableObject, names it after
 * its class and hands it to Fill, which walks the public instance fields of each class in the
 * chain and passes each writable one to FillField. FillField gives empty texts words made from the
 * field's name, gives rects the fixed window rect or the next grid slot, picks style names from
 * the field's name, and creates and descends into serializable classes. One int array is shared
 * through the whole walk as the slot counter, so controls in nested setups get distinct places,
 * and a seen set stops repeat visits and cycles. Switcher builds two assets and runs Translate on
 * the second.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Fills the game's GUI data classes (GUIS*, GUIData_*, ...) the way their assets would: every setup
    /// object made, each control in its own place, each text from its field name. The level setups then
    /// set the texts and sizes that matter.
    /// </summary>
    public static class GuiData
    {
        /// <summary>The same rect on every aspect ratio.</summary>
        public static AspectRatioPosition At(float x, float y, float width, float height)
        {
            // One Rect value is assigned to all three aspect fields, so every ratio gets identical
            // numbers.
            Rect r = new Rect(x, y, width, height);
            return new AspectRatioPosition { Position_4_3 = r, Position_16_10 = r, Position_16_9 = r };
        }

        /// <summary>A window centred on the widget screen of each aspect ratio (1024x768, 1280x800, 1280x720).</summary>
        public static AspectRatioPosition Centered(float width, float height)
        {
            // Each ratio centres on its own screen size; for a 400x300 window that is (312, 234)
            // on 4:3, (440, 250) on 16:10 and (440, 210) on 16:9.
            return new AspectRatioPosition
            {
                Position_4_3 = new Rect((1024 - width) / 2, (768 - height) / 2, width, height),
                Position_16_10 = new Rect((1280 - width) / 2, (800 - height) / 2, width, height),
                Position_16_9 = new Rect((1280 - width) / 2, (720 - height) / 2, width, height),
            };
        }

        /// <summary>A skin with the named custom styles: label-like, each with a blank background picture.</summary>
        public static GUISkin Skin(string name, params string[] styles)
        {
            GUISkin skin = new GUISkin();
            skin.name = name;
            // The array is as long as the names given, so a call with no style names leaves the
            // skin with an empty customStyles array.
            GUIStyle[] custom = new GUIStyle[styles.Length];
            for (int i = 0; i < styles.Length; i++)
            {
                // Each custom style starts as a copy of the new skin's label style and then gets
                // its own name and a 200x50 blank texture named after it as its normal background.
                custom[i] = new GUIStyle(skin.label);
                custom[i].name = styles[i];
                custom[i].normal.background = Levels.Art(styles[i], 200, 50);
            }
            skin.customStyles = custom;
            return skin;
        }

        /// <summary>A new data asset of the class, filled.</summary>
        public static T Asset<T>() where T : ScriptableObject, new()
        {
            T asset = new T();
            asset.name = typeof(T).Name;
            // Fill stops its walk at ScriptableObject, so only the fields declared by the class
            // and its bases below ScriptableObject are filled.
            Fill(asset);
            return asset;
        }

        /// <summary>A filled english and german pair, as a *_LanguageSwitcher holds them; german texts are marked "(de)".</summary>
        public static TSwitcher Switcher<TSwitcher, T>() where TSwitcher : new() where T : ScriptableObject, new()
        {
            TSwitcher switcher = new TSwitcher();
            // Two separate Asset calls build separate nested objects, so appending "(de)" to the
            // german asset's texts leaves the english asset untouched.
            T english = Asset<T>();
            T german = Asset<T>();
            Translate(german, new HashSet<object>());
            // GetField finds only a public field with exactly this name; if the switcher class has
            // none, it returns null and SetValue throws.
            typeof(TSwitcher).GetField("english").SetValue(switcher, english);
            typeof(TSwitcher).GetField("german").SetValue(switcher, german);
            return switcher;
        }

        public static void Fill(object data)
        {
            // The slot counter lives in a one-element array so that every nested call advances the
            // same count; each Fill call starts again at slot 0 with an empty seen set.
            Fill(data, new int[1], new HashSet<object>());
        }

        /// <summary>
        /// These numbers centre an 800x600 window on the 1024x768 screen: (1024 - 800) / 2 = 112
        /// and (768 - 600) / 2 = 84.
        /// </summary>
        static readonly Rect WindowRect = new Rect(112, 84, 800, 600);

        /// <summary>The next free place for a control: four columns of sixteen rows.</summary>
        static Rect Slot(int[] slot)
        {
            // Slots fill a column top to bottom before moving right: slot 0 is at (20, 40), slot
            // 15 at (20, 550) and slot 16 at (270, 40); the counter has no upper bound, so slot 64
            // lands at x = 1020.
            int n = slot[0]++;
            return new Rect(20 + (n / 16) * 250, 40 + (n % 16) * 34, 230, 30);
        }

        static void Fill(object data, int[] slot, HashSet<object> seen)
        {
            // A null or already-visited object ends the walk, so a shared object is filled once
            // and a cycle cannot recurse forever.
            if (data == null || !seen.Add(data))
            {
                return;
            }
            // DeclaredOnly on each class from the most derived upward lists each field exactly
            // once, even though the chain is walked by hand.
            for (Type t = data.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields are left as they are.
                    if (!f.IsInitOnly)
                    {
                        FillField(data, f, slot, seen);
                    }
                }
            }
        }

        static void FillField(object data, FieldInfo f, int[] slot, HashSet<object> seen)
        {
            Type type = f.FieldType;
            object value = f.GetValue(data);
            string name = f.Name;
            // Inside a GUIWindowSetup every field counts as part of a window, so its rects take
            // the window rect and its styles become "window" whatever the field is called.
            bool window = name.IndexOf("Window", StringComparison.OrdinalIgnoreCase) >= 0 || type == typeof(GUIWindowSetup) || data is GUIWindowSetup;
            if (type == typeof(string) || type == typeof(UString))
            {
                // Only a null value, or an empty string, is replaced; a UString field that already
                // holds a value is kept.
                if (value == null || (value is string && ((string)value).Length == 0))
                {
                    f.SetValue(data, type == typeof(string) ? (object)Words(name) : (UString)Words(name));
                }
            }
            else if (type == typeof(GUIContent))
            {
                // A GUIContent counts as empty only when it has no text and no image; one with
                // just an image is kept.
                if (value == null || ((GUIContent)value).text.Length == 0 && ((GUIContent)value).image == null)
                {
                    f.SetValue(data, new GUIContent(Words(name)));
                }
            }
            else if (type == typeof(Rect))
            {
                // A width of zero marks a rect as unset; a rect with any width keeps its value,
                // and only an unset, non-window rect uses up a slot.
                if (((Rect)value).width == 0.0f)
                {
                    f.SetValue(data, window ? WindowRect : Slot(slot));
                }
            }
            else if (type == typeof(AspectRatioPosition))
            {
                // Unlike a plain Rect, an AspectRatioPosition is always overwritten, and each
                // non-window one takes the next slot.
                Rect rect = window ? WindowRect : Slot(slot);
                AspectRatioPosition position = new AspectRatioPosition();
                position.Position_4_3 = rect;
                position.Position_16_10 = rect;
                position.Position_16_9 = rect;
                f.SetValue(data, position);
            }
            else if (type == typeof(GUISkinStyle))
            {
                // A GUISkinStyle field is always replaced, even if it already held a style name.
                GUISkinStyle style = new GUISkinStyle();
                style.Style = window ? "window" : StyleFor(name);
                f.SetValue(data, style);
            }
            else if (type == typeof(GUIStyle))
            {
                if (value == null)
                {
                    f.SetValue(data, new GUIStyle(window ? "window" : StyleFor(name)));
                }
            }
            else if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                if (value == null)
                {
                    // The texture is named after the field and has the default 256x256 size.
                    f.SetValue(data, Levels.Art(name));
                }
            }
            else if ((type == typeof(int) || type == typeof(float)) && Convert.ToSingle(value) == 0.0f)
            {
                // Zero widths and heights get sizes that match the defaults above: "ButtonWidth"
                // outside a window becomes 230 and "ButtonHeight" 30, the size of a slot, while a
                // field named exactly "Width" or "Height", or any field in a window, gets 800 or
                // 600; any other zero number stays 0.
                float size = name.EndsWith("Width", StringComparison.Ordinal) ? (name == "Width" || window ? 800 : 230)
                    : name.EndsWith("Height", StringComparison.Ordinal) ? (name == "Height" || window ? 600 : 30) : 0;
                f.SetValue(data, type == typeof(int) ? (object)(int)size : size);
            }
            else if (type.IsClass && !type.IsArray && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                if (value == null)
                {
                    // Activator.CreateInstance needs a public parameterless constructor and throws
                    // if the class has none.
                    value = Activator.CreateInstance(type);
                    f.SetValue(data, value);
                }
                if (type.Name.EndsWith("Setup", StringComparison.Ordinal))
                {
                    // This runs before the nested Fill, so the Content it builds from the holding
                    // field's name is already non-empty when Fill reaches that field, and it is
                    // kept.
                    FillSetup(value, name, window, slot);
                }
                // The same slot counter and seen set pass down, so nested controls continue the
                // numbering.
                Fill(value, slot, seen);
            }
        }

        /// <summary>A GUI*Setup takes its text and style from the field that holds it.</summary>
        static void FillSetup(object setup, string name, bool window, int[] slot)
        {
            // Content and style fields are looked up by name, and a setup class without one of
            // them is skipped for that field; only fields that are still null get values.
            FieldInfo content = setup.GetType().GetField("Content");
            if (content != null && content.GetValue(setup) == null)
            {
                content.SetValue(setup, new GUIContent(Words(name)));
            }
            foreach (string styleField in new[] { "Style", "EnabledStyle", "DisabledStyle" })
            {
                FieldInfo style = setup.GetType().GetField(styleField);
                if (style != null && style.GetValue(setup) == null)
                {
                    GUISkinStyle skinStyle = new GUISkinStyle();
                    skinStyle.Style = window ? "window" : StyleFor(name);
                    style.SetValue(setup, skinStyle);
                }
            }
        }

        /// <summary>
        /// The order of the checks decides overlapping names: "CheckboxButton" gives "button"
        /// because Button is tested first, and "Checkbox" gives "toggle" even though it contains
        /// "Box", because toggles are tested before boxes.
        /// </summary>
        static string StyleFor(string name)
        {
            if (name.IndexOf("Button", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "button";
            }
            if (name.IndexOf("Toggle", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("Checkbox", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "toggle";
            }
            if (name.IndexOf("Box", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("Frame", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("Background", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "box";
            }
            if (name.IndexOf("Field", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("Input", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "textfield";
            }
            return "label";
        }

        /// <summary>"OKButton" → "OK", "SettingsButton" → "Settings", "confirmDelete" → "Confirm delete".</summary>
        public static string Words(string name)
        {
            // Only the first matching suffix is cut, and only when something remains, so "Button"
            // on its own stays "Button".
            foreach (string suffix in new[] { "Button", "Label", "Text", "Toggle", "Box" })
            {
                if (name.Length > suffix.Length && name.EndsWith(suffix, StringComparison.Ordinal))
                {
                    name = name.Substring(0, name.Length - suffix.Length);
                    break;
                }
            }
            StringBuilder words = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                // A capital starts a new word when the letter before it is lower case or the
                // letter after it is; tracing "OKCancel", "K" has neither and stays joined, while
                // "C" is followed by "a", giving "OK cancel".
                bool boundary = i > 0 && char.IsUpper(c) && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1])));
                if (c == '_')
                {
                    words.Append(' ');
                    continue;
                }
                if (boundary)
                {
                    words.Append(' ');
                }
                // The first character is upper-cased and a word-starting capital followed by a
                // lower-case letter is lower-cased, so runs of capitals stay as written: "getURL"
                // gives "Get URL".
                words.Append(words.Length == 0 ? char.ToUpperInvariant(c) : (boundary && i + 1 < name.Length && char.IsLower(name[i + 1]) ? char.ToLowerInvariant(c) : c));
            }
            return words.ToString();
        }

        /// <summary>Marks every text of a german asset "(de)", as the german asset's own words stand for them.</summary>
        static void Translate(object data, HashSet<object> seen)
        {
            // This is the same guard against revisits as in Fill, with its own seen set.
            if (data == null || !seen.Add(data))
            {
                return;
            }
            for (Type t = data.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(data);
                    // Strings inside a GUISkinStyle are skipped so they keep the style names
                    // FillField gave them; a non-empty GUIContent has "(de)" appended to its text
                    // on the same object.
                    if (value is string && ((string)value).Length > 0 && !(data is GUISkinStyle))
                    {
                        f.SetValue(data, value + " (de)");
                    }
                    else if (value is UString)
                    {
                        // A UString is turned into a string, extended and turned back, without the
                        // emptiness check used for plain strings.
                        f.SetValue(data, (UString)((string)(UString)value + " (de)"));
                    }
                    else if (value is GUIContent && ((GUIContent)value).text.Length > 0)
                    {
                        ((GUIContent)value).text += " (de)";
                    }
                    else if (value != null && !(value is UnityEngine.Object) && f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false))
                    {
                        // Only [Serializable] class values that are not Unity objects are entered,
                        // so textures and skins are passed over.
                        Translate(value, seen);
                    }
                }
            }
        }
    }
}

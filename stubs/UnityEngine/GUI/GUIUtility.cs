// Stand-in for the Unity engine (UnityEngine): GUIUtility and GUIClip, plain and working; see README.
namespace UnityEngine
{
    /// <summary>GUI coordinate conversion and the keyboard and hot controls.</summary>
    public static class GUIUtility
    {
        /// <summary>The id of the text field with keyboard focus (fields count from 1 in draw order), 0 for none.</summary>
        public static int keyboardControl
        {
            get { return GUIHost.focusField; }
            set
            {
                GUIHost.focusField = value;
                GUIHost.focusName = null;
            }
        }

        public static int hotControl { get; set; }

        /// <summary>A GUI-local point to screen pixels (origin top-left), through groups and GUI.matrix.</summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
        {
            return GUIHost.GUIToScreen(guiPoint);
        }

        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
        {
            return GUIHost.ScreenToGUI(screenPoint);
        }
    }

    /// <summary>The group clip stack.</summary>
    public static class GUIClip
    {
        /// <summary>A point local to the current group to the top level, without GUI.matrix.</summary>
        public static Vector2 Unclip(Vector2 pos)
        {
            return GUIHost.Unclip(pos);
        }
    }
}

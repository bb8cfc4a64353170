// Stand-in for the Unity engine (UnityEngine): Event and EventType, plain and working; see README.
namespace UnityEngine
{
    /// <summary>Kinds of GUI event, with Unity's values.</summary>
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        DragUpdated = 9,
        DragPerform = 10,
        Ignore = 11,
        Used = 12,
        ValidateCommand = 13,
        ExecuteCommand = 14,
        DragExited = 15,
        ContextClick = 16,
    }

    /// <summary>The GUI event being processed; null outside OnGUI.</summary>
    public sealed class Event
    {
        internal Vector2 screenMouse;

        public static Event current { get; internal set; }

        public EventType type { get; set; }

        public int button { get; set; }

        public int clickCount { get; set; }

        /// <summary>The mouse in the current GUI-local coordinates (groups, window and GUI.matrix undone).</summary>
        public Vector2 mousePosition
        {
            get { return GUIUtility.ScreenToGUIPoint(screenMouse); }
            set { screenMouse = GUIUtility.GUIToScreenPoint(value); }
        }

        /// <summary>Marks the event as handled: later controls ignore it.</summary>
        public void Use()
        {
            if (type != EventType.Layout && type != EventType.Repaint)
            {
                type = EventType.Used;
            }
        }

        public override string ToString()
        {
            return "Event:" + type;
        }
    }
}

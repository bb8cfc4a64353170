// Stand-in for the Unity engine (UnityEngine): Debug, plain and working; see README.
namespace UnityEngine
{
    /// <summary>Writes each message as one line to stderr; drawing calls draw nothing.</summary>
    public static class Debug
    {
        public static void Log(object message) { Engine.WriteLog("Log", message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.WriteLog("Warning", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.WriteLog("Error", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void Break() { }
        public static void DebugBreak() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

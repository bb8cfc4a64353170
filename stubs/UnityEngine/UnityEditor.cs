// Stand-in for the Unity editor's UnityEditor namespace: src/ShipBuilderGuiCodeBehind.cs names it and
// uses nothing from it. A namespace exists in a built assembly only with a type in it, so it holds one
// internal marker and nothing else. See README.
namespace UnityEditor
{
    internal static class EditorNamespace
    {
    }
}

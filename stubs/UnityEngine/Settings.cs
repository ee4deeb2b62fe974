// Stand-in for the Unity engine (not a rebuild): quality levels, the screen size and gizmos as plain data.
using System;

namespace UnityEngine
{
    // Unity's six default quality levels; the current one starts in the middle.
    public static class QualitySettings
    {
        static readonly string[] levels = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int current = 2;
        public static string[] names { get { return (string[])levels.Clone(); } }
        public static int GetQualityLevel() { return current; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            if (index >= 0 && index < levels.Length) current = index;
        }
    }

    // The host may set the size; Camera.ScreenPointToRay uses it.
    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

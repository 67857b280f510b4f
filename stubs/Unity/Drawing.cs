// Stand-in for the Unity engine (UnityEngine): immediate-mode drawing (GL, Gizmos, GUI, GUIStyle)
// that draws nothing but counts GL vertices and records GUI labels per frame. Plain replacement that
// lets the game's scripts run without Unity; it renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1;

        private static int verticesThisFrame;

        // How many vertices were given during the last frame (the build-mode grid lines).
        public static int verticesLastFrame;

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
            verticesThisFrame++;
        }

        internal static void EndFrame()
        {
            verticesLastFrame = verticesThisFrame;
            verticesThisFrame = 0;
        }

        internal static void ResetState()
        {
            verticesThisFrame = 0;
            verticesLastFrame = 0;
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        private static readonly List<string> labelsThisFrame = new List<string>();

        public static int depth;

        // The text of every label drawn during the last frame.
        public static List<string> labelsLastFrame = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labelsThisFrame.Add(text);
        }

        internal static void EndFrame()
        {
            labelsLastFrame = new List<string>(labelsThisFrame);
            labelsThisFrame.Clear();
        }

        internal static void ResetState()
        {
            labelsThisFrame.Clear();
            labelsLastFrame = new List<string>();
            depth = 0;
        }
    }
}

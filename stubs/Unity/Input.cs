// Stand-in for the Unity engine (UnityEngine): Input fed by the host (touches, keys, mouse position),
// Touch, TouchPhase and KeyCode. Plain replacement that lets the game's scripts run without Unity; it
// renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Touch[] current = new Touch[0];
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static Vector3 mouse;

        // The touches of the coming frames, until changed (none: no touch).
        public static void SetTouches(params Touch[] touches)
        {
            current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            if (current.Length > 0)
            {
                mouse = current[0].position;
            }
        }

        // GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static int touchCount
        {
            get { return current.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])current.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        // Follows the first touch when there is one; the host may also set it.
        public static Vector3 mousePosition
        {
            get { return current.Length > 0 ? (Vector3)current[0].position : mouse; }
            set { mouse = value; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }

        internal static void ResetState()
        {
            current = new Touch[0];
            pressed.Clear();
            mouse = Vector3.zero;
        }
    }
}

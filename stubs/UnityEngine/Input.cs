// Stand-in for the Unity engine: Input, read from keys and pointer state that the start or a test sets for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        C = 99,
        E = 101,
        Q = 113,
        R = 114,
        W = 119
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseUpPending;
        static bool mouseUp;
        static Vector3 mouse;

        public static Vector3 mousePosition => mouse;

        // GetKey/GetKeyDown are true during the next frame only
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void SetMouse(Vector3 position, bool upThisFrame)
        {
            mouse = position;
            mouseUpPending |= upThisFrame;
        }

        // held until changed
        public static void SetAxisRaw(string axis, float value)
        {
            axes[axis] = value;
        }

        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
            mouseUp = mouseUpPending;
            mouseUpPending = false;
        }

        internal static void EndFrame()
        {
            down.Clear();
            mouseUp = false;
        }

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
            axes.Clear();
            mouseUpPending = mouseUp = false;
            mouse = Vector3.zero;
        }
    }
}

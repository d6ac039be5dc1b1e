// Stand-in for the Unity engine: Input, read from keys and pointer state that the start or a test sets for a frame,
// or holds for a time (the Horizontal axis follows the held arrows and A, D).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        C = 99,
        D = 100,
        E = 101,
        Q = 113,
        R = 114,
        W = 119,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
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

        // GetKey is true until released, GetKeyDown during the next frame only
        public static void HoldKey(KeyCode key)
        {
            pressed.Add(key);
            held.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key) || held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // Horizontal: -1 while left (or A) is held, +1 while right (or D) is held
        public static float GetAxisRaw(string axisName)
        {
            if (axisName != "Horizontal")
                return 0f;
            return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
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
            held.Clear();
            mouseUpPending = mouseUp = false;
            mouse = Vector3.zero;
        }
    }
}

// Stand-in for UnityEngine.Input: mouse, keys and axes that the host sets, with Down/Up lasting one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Key, mouse and axis state that the host queues and that BeginFrame applies at the start of
    /// each frame. Unlike Unity, no touch is ever reported, the scroll axis stays 0, and GetKeyUp
    /// and GetAxisRaw are absent.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Vector3 mouse, mouseAtFrameStart, pendingMouse;
        private static string typed = "", pendingTyped = "";

        public static Vector3 mousePosition => mouse;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static string inputString => typed;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The default input manager's axes: Horizontal/Vertical from WASD and the arrows, Mouse X/Y from the pointer's movement.</summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out var v)) return v;
            if (axisName == "Horizontal" || axisName == "Vertical" || axisName.StartsWith("Mouse ")) return 0;
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        // ----------------------------------------------------------------- host side

        public static void SetMousePosition(float x, float y) => pendingMouse = new Vector3(x, y, 0);

        public static void PressKey(KeyCode key) => queued.Add(new KeyValuePair<KeyCode, bool>(key, true));

        public static void ReleaseKey(KeyCode key) => queued.Add(new KeyValuePair<KeyCode, bool>(key, false));

        public static void PressMouse(int button) => PressKey(KeyCode.Mouse0 + button);

        public static void ReleaseMouse(int button) => ReleaseKey(KeyCode.Mouse0 + button);

        /// <summary>Characters typed for the next frame, as inputString reports them.</summary>
        public static void Type(string text) => pendingTyped += text;


        internal static void BeginFrame()
        {
            mouseAtFrameStart = mouse;
            mouse = pendingMouse;
            // One press and one release of the same key per frame at most; the rest wait a frame.
            var seen = new HashSet<KeyCode>();
            foreach (var e in queued.ToArray())
            {
                if (!seen.Add(e.Key)) continue;
                queued.Remove(e);
                if (e.Value) { if (held.Add(e.Key)) down.Add(e.Key); }
                else if (held.Remove(e.Key)) up.Add(e.Key);
            }
            typed = pendingTyped;
            pendingTyped = "";
            // The value jumps straight between -1, 0 and 1, without the gradual change that
            // Unity's default axes apply. Holding both keys of a pair gives 0.
            axes["Horizontal"] = Key(KeyCode.D, KeyCode.RightArrow) - Key(KeyCode.A, KeyCode.LeftArrow);
            axes["Vertical"] = Key(KeyCode.W, KeyCode.UpArrow) - Key(KeyCode.S, KeyCode.DownArrow);
            axes["Mouse X"] = (mouse.x - mouseAtFrameStart.x) * 0.1f;
            axes["Mouse Y"] = (mouse.y - mouseAtFrameStart.y) * 0.1f;
            // The scroll wheel is always 0 here, because the host has no way to feed it.
            axes["Mouse ScrollWheel"] = 0;
        }

        private static float Key(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1 : 0;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); queued.Clear(); axes.Clear();
            mouse = mouseAtFrameStart = pendingMouse = Vector3.zero;
            typed = pendingTyped = "";
        }
    }
}

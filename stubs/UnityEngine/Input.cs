// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Keys, mouse and touches as the player feeds them before stepping a frame. What went down counts
    // for the frame that follows the feed; the engine loop calls EndFrame after each frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly bool[] buttonsHeld = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly List<Touch> touches = new List<Touch>();
        // The mouse rests far off the screen, off every widget, until the player moves it.
        private static Vector3 mouse = new Vector3(-10000f, -10000f, 0f);
        private static Vector3 mouseDelta;

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool touchSupported { get; set; }
        public static int touchCount { get { return touches.Count; } }
        public static bool anyKeyDown { get { return down.Count > 0 || buttonsDown[0] || buttonsDown[1] || buttonsDown[2]; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && buttonsHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && buttonsDown[button]; }

        public static Touch GetTouch(int index) { return touches[index]; }

        // "Horizontal"/"Vertical" from the arrow and WASD keys, "Mouse X"/"Mouse Y" from the mouse's
        // movement in the frame (0.1 per pixel).
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                case "Mouse X":
                    return mouseDelta.x * 0.1f;
                case "Mouse Y":
                    return mouseDelta.y * 0.1f;
                default:
                    return 0f;
            }
        }

        private static float KeyAxis(KeyCode a, KeyCode b)
        {
            return held.Contains(a) || held.Contains(b) ? 1f : 0f;
        }

        // --- fed by the player ---

        public static void PressKey(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
        }

        public static void SetMousePosition(Vector3 position)
        {
            mouseDelta += position - mouse;
            mouse = position;
        }

        public static void PressMouseButton(int button)
        {
            if (!buttonsHeld[button]) buttonsDown[button] = true;
            buttonsHeld[button] = true;
        }

        public static void ReleaseMouseButton(int button)
        {
            buttonsHeld[button] = false;
        }

        // Adds a touch for the next frame (touches last one frame each).
        public static void AddTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Touch touch = new Touch();
            touch.fingerId = fingerId;
            touch.position = position;
            touch.phase = phase;
            touches.Add(touch);
        }

        // Called by the engine loop at the end of every frame.
        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++) buttonsDown[i] = false;
            touches.Clear();
            mouseDelta = Vector3.zero;
        }
    }
}

// Stand-in for Unity's Input (state set by the host between frames), KeyCode, Debug (to the console) and GUI buttons pressed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// The context argument is dropped and the message goes to the console as Log(message)
        /// sends it, whereas Unity also links the log entry to that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>Scene-view drawing: nothing to draw on in the stand-in.</summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Editor gizmo drawing: holds the colour; there is no scene view to draw on.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class Input
    {
        static readonly HashSet<int> s_Held = new HashSet<int>();
        static readonly HashSet<int> s_PendingDown = new HashSet<int>(), s_PendingUp = new HashSet<int>();
        static readonly HashSet<int> s_Down = new HashSet<int>(), s_Up = new HashSet<int>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Vector2 s_PendingScroll;

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        static int MouseKey(int button) { return (int)KeyCode.Mouse0 + button; }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetMouseButton(int button, bool held) { SetKey((KeyCode)MouseKey(button), held); }

        /// <summary>Host: press or release a key; GetKeyDown/GetKeyUp are true during the next frame only.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            int k = (int)key;
            if (held && s_Held.Add(k)) s_PendingDown.Add(k);
            if (!held && s_Held.Remove(k)) s_PendingUp.Add(k);
        }

        public static void SetAxis(string name, float value) { s_Axes[name] = value; }
        /// <summary>Host: scroll for the next frame (mouseScrollDelta, axis "Mouse ScrollWheel" = y / 10 unless set).</summary>
        public static void SetMouseScroll(Vector2 delta) { s_PendingScroll = delta; }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_PendingDown);
            s_PendingDown.Clear();
            s_Up.Clear();
            s_Up.UnionWith(s_PendingUp);
            s_PendingUp.Clear();
            mouseScrollDelta = s_PendingScroll;
            s_PendingScroll = Vector2.zero;
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Axes.Clear();
            s_PendingScroll = Vector2.zero;
            mouseScrollDelta = Vector2.zero;
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains((int)key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains((int)key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains((int)key); }
        public static bool GetMouseButton(int button) { return s_Held.Contains(MouseKey(button)); }
        public static bool GetMouseButtonDown(int button) { return s_Down.Contains(MouseKey(button)); }
        public static bool GetMouseButtonUp(int button) { return s_Up.Contains(MouseKey(button)); }

        public static float GetAxis(string axisName)
        {
            float v;
            if (s_Axes.TryGetValue(axisName, out v)) return v;
            if (axisName == "Mouse ScrollWheel") return mouseScrollDelta.y / 10f;
            // Horizontal and Vertical jump straight to -1, 0 or 1 from the arrow and WASD keys
            // held right now, with no smoothing, whereas Unity's default input settings ease
            // GetAxis toward those values over several frames.
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
            // An axis name that is neither set nor built in gives 0 here, whereas Unity throws an
            // ArgumentException saying the axis is not set up.
            return 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftWindows = 311, RightCommand = 309, RightWindows = 312,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    /// <summary>Immediate-mode GUI: Button answers true once for each press the host queued with HostPress(text).</summary>
    public static class GUI
    {
        static readonly List<string> s_Pressed = new List<string>();

        /// <summary>Host: the next GUI.Button drawn with this text (during OnGUI) returns true, once per press.</summary>
        public static void HostPress(string text) { s_Pressed.Add(text); }

        /// <summary>
        /// The rect is ignored, so a Button drawn anywhere with a queued text returns true, whereas
        /// Unity answers from real mouse clicks inside the rect.
        /// </summary>
        public static bool Button(Rect position, string text) { return s_Pressed.Remove(text); }

        internal static void Reset() { s_Pressed.Clear(); }
    }
}

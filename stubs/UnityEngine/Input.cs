// Stand-in for the Unity engine's Input: keys, mouse buttons, virtual buttons and axes, joystick
// names and touches, all set by the host (SetKey, SetButton, SetAxis, SetJoystickNames, SetTouches,
// mousePosition) and read by the game as the engine's Input. Own code, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Help = 315, Print, SysReq, Break, Menu,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14,
        Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
        Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4,
        Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
        Joystick2Button10, Joystick2Button11, Joystick2Button12, Joystick2Button13, Joystick2Button14,
        Joystick2Button15, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        // Per key or button name: held now, and the frames in which it last went down and up.
        sealed class State { public bool held; public int down = -1, up = -1; }

        static readonly Dictionary<string, State> _states = new Dictionary<string, State>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        static string[] _joysticks = new string[0];
        static Touch[] _touches = new Touch[0];

        /// <summary>Mouse position in pixels from the bottom left; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }

        // A change made between frames (by the host) belongs to the next frame; one made during a
        // frame belongs to that frame.
        static int ChangeFrame { get { return Engine.atEndOfFrame || Time.frameCount == 0 ? Time.frameCount + 1 : Time.frameCount; } }

        static State Get(string id) { State s; return _states.TryGetValue(id, out s) ? s : null; }

        static void Set(string id, bool held)
        {
            State s = Get(id);
            if (s == null) _states[id] = s = new State();
            if (s.held == held) return;
            s.held = held;
            if (held) s.down = ChangeFrame; else s.up = ChangeFrame;
        }

        static bool Held(string id) { State s = Get(id); return s != null && s.held; }
        static bool Down(string id) { State s = Get(id); return s != null && s.down == Time.frameCount; }
        static bool Up(string id) { State s = Get(id); return s != null && s.up == Time.frameCount; }

        #region Host API
        public static void SetKey(KeyCode key, bool held) { Set("k" + (int)key, held); }
        public static void SetButton(string buttonName, bool held) { Set("b" + buttonName, held); }
        public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
        public static void SetJoystickNames(params string[] names) { _joysticks = (string[])(names ?? new string[0]).Clone(); }
        public static void SetTouches(params Touch[] touches) { _touches = (Touch[])(touches ?? new Touch[0]).Clone(); }
        public static void SetMouseButton(int button, bool held) { SetKey(KeyCode.Mouse0 + button, held); }
        #endregion

        public static bool GetKey(KeyCode key) { return Held("k" + (int)key); }
        public static bool GetKeyDown(KeyCode key) { return Down("k" + (int)key); }
        public static bool GetKeyUp(KeyCode key) { return Up("k" + (int)key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        public static bool anyKey { get { foreach (State s in _states.Values) if (s.held) return true; return false; } }
        public static bool anyKeyDown { get { foreach (State s in _states.Values) if (s.down == Time.frameCount) return true; return false; } }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool GetButton(string buttonName) { return Held("b" + buttonName); }
        public static bool GetButtonDown(string buttonName) { return Down("b" + buttonName); }
        public static bool GetButtonUp(string buttonName) { return Up("b" + buttonName); }

        public static float GetAxis(string axisName) { float v; return _axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static string[] GetJoystickNames() { return (string[])_joysticks.Clone(); }

        public static int touchCount { get { return _touches.Length; } }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        /// <summary>The engine's key names ("a", "1", "space", "left shift", "up", "mouse 0",
        /// "joystick button 0", "joystick 1 button 3") or the KeyCode names.</summary>
        static KeyCode KeyFromName(string name)
        {
            string s = (name ?? "").Trim().ToLowerInvariant();
            if (s.Length == 1 && char.IsDigit(s[0])) return KeyCode.Alpha0 + (s[0] - '0');
            switch (s)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left cmd": return KeyCode.LeftCommand;
                case "right cmd": return KeyCode.RightCommand;
            }
            KeyCode k;
            string compact = s.Replace(" ", "");
            if (compact.Length > 0 && !char.IsDigit(compact[0]) && Enum.TryParse(compact, true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static void ResetStatics()
        {
            _states.Clear();
            _axes.Clear();
            _joysticks = new string[0];
            _touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}

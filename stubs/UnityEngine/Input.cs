// Stand-in for the Unity engine's Input: keys, axes, joystick names and touches, all set by the host
// (SetKey, SetAxis, SetJoystickNames, SetTouches) and read by the game as the engine's Input. Own code, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Pause = 19, Escape = 27,
        A = 97, D = 100, S = 115, W = 119,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7,
        JoystickButton10 = 340, JoystickButton13 = 343, JoystickButton14,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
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
        public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
        public static void SetJoystickNames(params string[] names) { _joysticks = (string[])(names ?? new string[0]).Clone(); }
        public static void SetTouches(params Touch[] touches) { _touches = (Touch[])(touches ?? new Touch[0]).Clone(); }
        #endregion

        public static bool GetKey(KeyCode key) { return Held("k" + (int)key); }
        public static bool GetKeyDown(KeyCode key) { return Down("k" + (int)key); }
        public static bool GetKeyUp(KeyCode key) { return Up("k" + (int)key); }

        public static float GetAxis(string axisName) { float v; return _axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static string[] GetJoystickNames() { return (string[])_joysticks.Clone(); }

        public static int touchCount { get { return _touches.Length; } }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

        static void ResetStatics()
        {
            _states.Clear();
            _axes.Clear();
            _joysticks = new string[0];
            _touches = new Touch[0];
        }
    }
}

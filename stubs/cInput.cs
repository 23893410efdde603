// Stand-in for the cInput asset (named actions bound to keys, buttons and joystick axis halves, with
// axes built from actions): own code, written from the game's calls in InputAction.cs. Inputs are
// read through UnityEngine.Input; GetAxis is smoothed per frame by sensitivity and gravity.
using System;
using System.Collections.Generic;
using UnityEngine;

public class cInput : MonoBehaviour
{
    // One input string parsed: a KeyCode, or a half of a named joystick axis ("Joy1 Axis 2+").
    struct Source { public KeyCode key; public string axis; public float sign; }

    class Axis
    {
        public string[] negative, positive;   // the actions' inputs, copied when the axis is declared
        public float sensitivity, gravity, deadzone, value;
    }

    const float AxisPressed = 0.5f;          // an axis half past this counts as a held button
    static readonly Dictionary<string, string[]> _actions = new Dictionary<string, string[]>();
    static readonly Dictionary<string, Axis> _axes = new Dictionary<string, Axis>();
    static readonly Dictionary<string, Source> _parsed = new Dictionary<string, Source>();
    static readonly Dictionary<string, bool[]> _axisHeld = new Dictionary<string, bool[]>(); // [last frame, this frame]
    static readonly HashSet<string> _unknown = new HashSet<string>();
    static int _frame = -1;
    static cInput _runner;

    public static void SetKey(string action, string primary) { SetKey(action, primary, "None"); }
    public static void SetKey(string action, string primary, string secondary)
    {
        _actions[action] = new[] { primary, secondary };
        foreach (string s in _actions[action])
            if (Parse(s).axis != null && !_axisHeld.ContainsKey(s)) _axisHeld[s] = new bool[2]; // sampled each frame from now on
        EnsureRunner();
    }

    /// <summary>Rebinds the primary input; the secondary stays.</summary>
    public static void ChangeKey(string action, string primary)
    {
        ChangeKey(action, primary, _actions.TryGetValue(action, out string[] old) ? old[1] : "None");
    }
    public static void ChangeKey(string action, string primary, string secondary) { SetKey(action, primary, secondary); }

    /// <summary>An axis from one action: it reads 0..1, in the positive direction only.</summary>
    public static void SetAxis(string description, string action) { SetAxis(description, null, action, 3f, 3f, 0.001f); }
    public static void SetAxis(string description, string negativeInput, string positiveInput, float sensitivity, float gravity)
    {
        SetAxis(description, negativeInput, positiveInput, sensitivity, gravity, 0.001f);
    }
    public static void SetAxis(string description, string negativeInput, string positiveInput, float sensitivity, float gravity, float deadzone)
    {
        _axes[description] = new Axis
        {
            negative = InputsOf(negativeInput), positive = InputsOf(positiveInput),
            sensitivity = sensitivity, gravity = gravity, deadzone = deadzone
        };
        EnsureRunner();
    }

    /// <summary>Smoothed: moves toward the raw value at sensitivity units per second, back to 0 at gravity.</summary>
    public static float GetAxis(string description)
    {
        Step();
        return FindAxis(description) != null ? _axes[description].value : 0f;
    }

    /// <summary>-1/0/1 for keys and buttons, the analog value for joystick axes.</summary>
    public static float GetAxisRaw(string description)
    {
        Axis a = FindAxis(description);
        return a != null ? Raw(a) : 0f;
    }

    public static bool GetButton(string description) { return Test(description, s => Held(s)); }
    public static bool GetButtonDown(string description) { Step(); return Test(description, s => Edge(s, true)); }
    public static bool GetButtonUp(string description) { Step(); return Test(description, s => Edge(s, false)); }

    void Update() { Step(); }

    static void EnsureRunner()
    {
        if (_runner) return;
        GameObject go = new GameObject("cInput");
        _runner = go.AddComponent<cInput>();
        DontDestroyOnLoad(go);
    }

    static string[] InputsOf(string action)
    {
        if (action == null) return new string[0];
        return _actions.TryGetValue(action, out string[] inputs) ? (string[])inputs.Clone() : new[] { action };
    }

    static Axis FindAxis(string description)
    {
        if (description != null && _axes.TryGetValue(description, out Axis a)) return a;
        if (_unknown.Add("axis " + description)) Debug.LogError("cInput: no axis named '" + description + "'");
        return null;
    }

    static bool Test(string action, Func<string, bool> check)
    {
        if (action == null || !_actions.TryGetValue(action, out string[] inputs))
        {
            if (_unknown.Add("key " + action)) Debug.LogError("cInput: no action named '" + action + "'");
            return false;
        }
        foreach (string s in inputs) if (check(s)) return true;
        return false;
    }

    static Source Parse(string input)
    {
        if (_parsed.TryGetValue(input ?? "", out Source src)) return src;
        src = new Source { key = KeyCode.None };
        string s = (input ?? "").Trim();
        if (s.Length > 1 && (s.EndsWith("+") || s.EndsWith("-")) && s.IndexOf("Axis", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            src.axis = s.Substring(0, s.Length - 1).Trim();
            src.sign = s.EndsWith("+") ? 1f : -1f;
        }
        else if (!Enum.TryParse(s, true, out src.key) || !Enum.IsDefined(typeof(KeyCode), src.key))
        {
            src.key = KeyCode.None;
            if (s.Length > 0 && _unknown.Add("input " + s)) Debug.LogWarning("cInput: unknown input '" + s + "'");
        }
        _parsed[input ?? ""] = src;
        return src;
    }

    // How far an input is pushed, 0..1.
    static float Value(string input)
    {
        Source s = Parse(input);
        if (s.axis != null) return Math.Max(0f, Input.GetAxisRaw(s.axis) * s.sign);
        return s.key != KeyCode.None && Input.GetKey(s.key) ? 1f : 0f;
    }

    static bool Held(string input)
    {
        Source s = Parse(input);
        return s.axis != null ? Value(input) > AxisPressed : s.key != KeyCode.None && Input.GetKey(s.key);
    }

    static bool Edge(string input, bool down)
    {
        Source s = Parse(input);
        if (s.axis == null) return s.key != KeyCode.None && (down ? Input.GetKeyDown(s.key) : Input.GetKeyUp(s.key));
        if (!_axisHeld.TryGetValue(input, out bool[] held)) return false;
        return down ? held[1] && !held[0] : held[0] && !held[1];
    }

    static float Side(string[] inputs, float deadzone)
    {
        float v = 0f;
        foreach (string s in inputs) v = Math.Max(v, Value(s));
        return v < deadzone ? 0f : v;
    }

    static float Raw(Axis a)
    {
        return Mathf.Clamp(Side(a.positive, a.deadzone) - Side(a.negative, a.deadzone), -1f, 1f);
    }

    // Once per frame: the axis halves used as buttons are sampled and the smoothed axes move on.
    static void Step()
    {
        if (Time.frameCount == _frame) return;
        _frame = Time.frameCount;
        foreach (var pair in _axisHeld) { pair.Value[0] = pair.Value[1]; pair.Value[1] = Held(pair.Key); }
        float dt = Time.deltaTime;
        foreach (Axis a in _axes.Values)
        {
            float raw = Raw(a);
            if (raw != 0f && a.value != 0f && Math.Sign(raw) != Math.Sign(a.value)) a.value = 0f; // reversing snaps through 0
            bool pushing = raw != 0f && Math.Abs(raw) >= Math.Abs(a.value);
            a.value = Mathf.MoveTowards(a.value, raw, (pushing ? a.sensitivity : a.gravity) * dt);
        }
    }

    static void ResetStatics()
    {
        _actions.Clear();
        _axes.Clear();
        _parsed.Clear();
        _axisHeld.Clear();
        _unknown.Clear();
        _frame = -1;
        _runner = null;
    }
}

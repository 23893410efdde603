// Stand-in for Hutong Games' PlayMaker state-machine plug-in (the runtime the game's FsmStateAction
// subclasses and timeline events call): own code, written from the game's calls. The host builds an
// FSM with PlayMakerFSM.AddState/AddTransition and fills the actions' fields with the Fsm* variables.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum ActionCategory { Animation, Audio, GameObject }

    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { }
        public ActionCategoryAttribute(ActionCategory category) { }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { }
    }

    public sealed class RequiredFieldAttribute : Attribute { }

    public enum UIHint { Animation, Variable }

    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint) { }
    }

    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type) { }
    }

    /// <summary>One step of a state. The FSM sets Fsm and Finished=false, calls OnEnter, then OnUpdate
    /// each frame until Finish(), and OnExit when the state is left.</summary>
    public abstract class FsmStateAction
    {
        internal bool entered;

        public Fsm Fsm { get; internal set; }
        public bool Finished { get; internal set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }
        public virtual string ErrorCheck() { return null; }

        public void Finish() { Finished = true; }

        public void LogWarning(string text) { Debug.LogWarning(GetType().Name + ": " + text); }

        internal FsmStateAction Copy() { return (FsmStateAction)MemberwiseClone(); }
    }

    /// <summary>The machine as the actions see it.</summary>
    public class Fsm
    {
        internal Fsm(PlayMakerFSM owner) { Owner = owner; }

        public PlayMakerFSM Owner { get; }
        public GameObject GameObject { get { return Owner.gameObject; } }

        /// <summary>Takes the active state's transition (or a global one) for the event; an event with
        /// no transition, or a null event, does nothing.</summary>
        public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Owner.Handle(fsmEvent.Name); }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject?.Value;
        }
    }

    [Serializable]
    public class FsmEvent
    {
        public const string FinishedName = "FINISHED";

        public FsmEvent(string name) { Name = name; }

        public string Name { get; set; }

        public static bool IsNullOrEmpty(FsmEvent fsmEvent) { return fsmEvent == null || string.IsNullOrEmpty(fsmEvent.Name); }
        public static implicit operator FsmEvent(string name) { return name == null ? null : new FsmEvent(name); }

        public override string ToString() { return Name; }
    }

    /// <summary>A value slot an action reads or writes; one instance given to several actions is a
    /// variable they share.</summary>
    [Serializable]
    public abstract class FsmVariable<T>
    {
        public T Value { get; set; }
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
    }

    [Serializable] public class FsmFloat : FsmVariable<float> { public static implicit operator FsmFloat(float v) { return new FsmFloat { Value = v }; } }
    [Serializable] public class FsmInt : FsmVariable<int> { public static implicit operator FsmInt(int v) { return new FsmInt { Value = v }; } }
    [Serializable] public class FsmBool : FsmVariable<bool> { public static implicit operator FsmBool(bool v) { return new FsmBool { Value = v }; } }
    [Serializable] public class FsmString : FsmVariable<string> { public static implicit operator FsmString(string v) { return new FsmString { Value = v }; } }
    [Serializable] public class FsmGameObject : FsmVariable<GameObject> { public static implicit operator FsmGameObject(GameObject v) { return new FsmGameObject { Value = v }; } }

    [Serializable]
    public class FsmObject : FsmVariable<UnityEngine.Object>
    {
        /// <summary>The declared type of the slot; UnityEngine.Object unless set.</summary>
        public Type ObjectType { get; set; } = typeof(UnityEngine.Object);
        public static implicit operator FsmObject(UnityEngine.Object v) { return new FsmObject { Value = v, ObjectType = v != null ? v.GetType() : typeof(UnityEngine.Object) }; }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    /// <summary>A GameObject target that is either the FSM's own object (the default) or a given one.</summary>
    [Serializable]
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption { get; set; }
        public FsmGameObject GameObject { get; set; }

        public static implicit operator FsmOwnerDefault(UnityEngine.GameObject go)
        {
            return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
        }
    }
}

/// <summary>The FSM component: named states, each with actions and event -> state transitions, plus
/// global transitions taken from any state. It enters StartState (default: the first state added) in
/// Start and again when re-enabled; disabling exits the active state.</summary>
public class PlayMakerFSM : MonoBehaviour
{
    class State
    {
        public string name;
        public PlayMakerFSM owner;
        public List<HutongGames.PlayMaker.FsmStateAction> actions = new List<HutongGames.PlayMaker.FsmStateAction>();
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
    }

    const int MaxTransitionsAtOnce = 1000;

    List<State> _states = new List<State>();
    Dictionary<string, string> _global = new Dictionary<string, string>();
    List<string> _eventOrder = new List<string>();
    HutongGames.PlayMaker.Fsm _fsm;
    State _active;
    string _pending;
    int _busy;
    bool _started;

    /// <summary>The state entered on Start; the first added state when not set.</summary>
    public string StartState { get; set; }

    public HutongGames.PlayMaker.Fsm Fsm
    {
        get { if (_fsm == null || _fsm.Owner != this) _fsm = new HutongGames.PlayMaker.Fsm(this); return _fsm; }
    }

    /// <summary>The active state's name; "" before Start and while disabled.</summary>
    public string ActiveStateName { get { return _active != null ? _active.name : ""; } }

    /// <summary>The events of all transitions, in the order they were first added.</summary>
    public HutongGames.PlayMaker.FsmEvent[] FsmEvents
    {
        get { return _eventOrder.ConvertAll(e => new HutongGames.PlayMaker.FsmEvent(e)).ToArray(); }
    }

    public string[] StateNames { get { return _states.ConvertAll(s => s.name).ToArray(); } }

    // ---- host-side building ----

    public PlayMakerFSM AddState(string name, params HutongGames.PlayMaker.FsmStateAction[] actions)
    {
        if (Find(name) != null) throw new ArgumentException("State already exists: " + name);
        var s = new State { name = name, owner = this };
        s.actions.AddRange(actions);
        _states.Add(s);
        return this;
    }

    public PlayMakerFSM AddTransition(string fromState, string eventName, string toState)
    {
        State s = Find(fromState) ?? throw new ArgumentException("No state " + fromState);
        s.transitions[eventName] = toState;
        NoteEvent(eventName);
        return this;
    }

    /// <summary>A transition taken on the event from whichever state is active (a state's own
    /// transition for the same event wins).</summary>
    public PlayMakerFSM AddGlobalTransition(string eventName, string toState)
    {
        _global[eventName] = toState;
        NoteEvent(eventName);
        return this;
    }

    public void SendEvent(string eventName) { Handle(eventName); }

    // ---- running ----

    void Awake()
    {
        // A copy made by Instantiate shares its states with the original: give it its own.
        _active = null; _pending = null; _busy = 0; _started = false;
        if (_states.Count > 0 && _states[0].owner != this)
            _states = _states.ConvertAll(s => new State
            {
                name = s.name, owner = this, actions = s.actions.ConvertAll(a => a.Copy()),
                transitions = new Dictionary<string, string>(s.transitions),
            });
    }

    void Start() { _started = true; Begin(); }

    void OnEnable() { if (_started) Begin(); }

    void OnDisable() { Exit(); _active = null; }

    void Begin()
    {
        string start = StartState ?? (_states.Count > 0 ? _states[0].name : null);
        if (start != null && _active == null) Go(start);
    }

    void Update()
    {
        State s = _active;
        if (s == null) return;
        _pending = null;
        _busy++;
        try
        {
            foreach (var a in s.actions.ToArray())
            {
                if (!a.entered || a.Finished) continue;
                a.OnUpdate();
                if (_pending != null || _active != s) break;
            }
        }
        finally { _busy--; }
        string next = _pending;
        _pending = null;
        if (_active != s) return;
        if (next == null && AllFinished(s)) next = Lookup(s, HutongGames.PlayMaker.FsmEvent.FinishedName);
        if (next != null) Go(next);
    }

    internal void Handle(string eventName)
    {
        if (_active == null || string.IsNullOrEmpty(eventName)) return;
        string target = Lookup(_active, eventName);
        if (target == null) return;
        // Inside an action's call the switch waits until that call returns.
        if (_busy > 0) { if (_pending == null) _pending = target; return; }
        Go(target);
    }

    /// <summary>Exits the active state and enters target, then follows any event an entering action
    /// sent, or FINISHED when every action finished at once.</summary>
    void Go(string target)
    {
        for (int n = 0; target != null; n++)
        {
            if (n == MaxTransitionsAtOnce) { Debug.LogError(name + ": FSM loop, stopped in state " + ActiveStateName); return; }
            State s = Find(target);
            if (s == null) { Debug.LogError(name + ": FSM has no state " + target); return; }
            Exit();
            _active = s;
            foreach (var a in s.actions) { a.Fsm = Fsm; a.Finished = false; a.entered = false; }
            _pending = null;
            _busy++;
            try
            {
                foreach (var a in s.actions.ToArray())
                {
                    a.OnEnter();
                    a.entered = true;
                    if (_pending != null || _active != s) break;
                }
            }
            finally { _busy--; }
            target = _pending;
            _pending = null;
            if (_active != s) return;
            if (target == null && AllFinished(s)) target = Lookup(s, HutongGames.PlayMaker.FsmEvent.FinishedName);
        }
    }

    void Exit()
    {
        State s = _active;
        if (s == null) return;
        _busy++;
        try
        {
            foreach (var a in s.actions)
                if (a.entered) { a.entered = false; a.OnExit(); }
        }
        finally { _busy--; _pending = null; }
    }

    static bool AllFinished(State s) { return s.actions.TrueForAll(a => a.Finished); }

    string Lookup(State s, string eventName)
    {
        string to;
        if (s.transitions.TryGetValue(eventName, out to) || _global.TryGetValue(eventName, out to)) return to;
        return null;
    }

    State Find(string stateName) { return _states.Find(s => s.name == stateName); }

    void NoteEvent(string eventName) { if (!_eventOrder.Contains(eventName)) _eventOrder.Add(eventName); }
}

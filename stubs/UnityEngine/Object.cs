// Stand-in for the Unity engine's object model: UnityEngine.Object, ScriptableObject, Component,
// Behaviour, MonoBehaviour and coroutines. Own code, written from the game's calls; the frame loop
// that drives it is Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every object takes a rising id and joins a shared list when built, and the bool conversion,
    /// == and Equals all treat a destroyed object as null. Destruction, cloning and scene search
    /// are handed to Engine. Components reach their GameObject through go. A coroutine keeps a
    /// stack of enumerators: a yielded enumerator is pushed and run, and any other yield parks the
    /// coroutine until Ready allows the next Step.
    /// </summary>
    public class Object
    {
        static int _nextId;
        internal static readonly List<Object> all = new List<Object>();
        readonly int _id;
        string _name;
        internal bool destroyed;
        internal bool destroyQueued;

        public Object() { _id = ++_nextId; all.Add(this); }

        /// <summary>
        /// A destroyed object still gives its name here, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public virtual string name { get { return _name ?? ""; } set { _name = value; } }

        public int GetInstanceID() { return _id; }

        public static implicit operator bool(Object exists) { return (object)exists != null && !exists.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !x, yNull = !y;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return _id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys at the end of the frame (or after t seconds), as the engine does.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

        public static Object FindObjectOfType(Type type)
        {
            Array found = FindObjectsOfType(type);
            return found.Length > 0 ? (Object)found.GetValue(0) : null;
        }

        /// <summary>Live scene objects of the type; inactive objects and assets are left out. The
        /// array has the requested element type, as the engine's does.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.ToArray(type, Engine.SceneObjects(type, false));
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type);
            so.name = "";
            Engine.Send(so, "Awake", null, false);
            Engine.Send(so, "OnEnable", null, false);
            return so;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enableSent;

        /// <summary>
        /// The GameObject is still returned after the component is destroyed, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        readonly MonoBehaviour _owner;
        object _wait;
        float _until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _stack.Push(routine); }

        /// <summary>Runs the routine to its next yield, or waits while its yield holds it.</summary>
        internal void Step()
        {
            while (!done)
            {
                if (_wait != null && !Ready()) return;
                _wait = null;
                IEnumerator top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); done = true; break; }
                if (done) break;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) { done = true; break; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { _stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) _until = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) _until = Time.realtimeSinceStartup + wr.seconds;
                _wait = y ?? Engine.NextFrame;
                if (y is WaitForEndOfFrame) Engine.endOfFrame.Add(this);
                return;
            }
            _owner.coroutines.Remove(this);
        }

        bool Ready()
        {
            if (_wait == Engine.NextFrame) return true;
            if (_wait is WaitForSeconds) return Time.time >= _until;
            if (_wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= _until;
            if (_wait is Coroutine other) return other.done;
            if (_wait is WaitForEndOfFrame) return Engine.atEndOfFrame;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}

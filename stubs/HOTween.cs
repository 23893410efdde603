// Stand-in for the HOTween tween library (Holoville.HOTween) and the runtime part of its Visual
// Editor (HOTweenManager, HOTweenComponent): own code, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Object = UnityEngine.Object;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    /// <summary>What Tweener and Sequence share: a timeline of duration × loops seconds (after a
    /// delay) that the HOTween driver steps each frame, or its Sequence when it is a member of one.</summary>
    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        public string id { get; set; } = "";
        public float duration { get; protected set; }
        public bool autoKillOnComplete { get; set; } = true;
        public bool isComplete { get; protected set; }
        public bool isPaused { get; protected set; }
        /// <summary>Position in the whole timeline (loops included, delay excluded).</summary>
        public float elapsed { get; protected set; }

        internal int loops = 1;
        internal LoopType loopType;
        internal Holoville.HOTween.UpdateType updateType;
        internal float delay, delayLeft, timeScale = 1f;
        internal TweenDelegate.TweenCallback onComplete;
        internal Sequence parent;
        internal bool killed;

        internal float fullDuration { get { return loops < 0 ? (duration > 0f ? float.PositiveInfinity : 0f) : duration * Math.Max(loops, 1); } }

        public void Play() { if (!killed) isPaused = false; }
        public void Pause() { isPaused = true; }

        public virtual void Kill()
        {
            killed = true;
            HOTween.running.Remove(this);
        }

        /// <summary>Back to the start values, paused.</summary>
        public void Rewind()
        {
            if (killed) return;
            GotoInternal(0f, false);
            isComplete = false;
            isPaused = true;
            delayLeft = delay;
        }

        public void Restart() { Rewind(); Play(); }

        /// <summary>Jumps to the time (delay skipped); true if that is the end of the tween.</summary>
        public bool GoTo(float p_time)
        {
            if (killed) return false;
            delayLeft = 0f;
            GotoInternal(p_time, true);
            return isComplete;
        }

        /// <summary>One frame of the driver.</summary>
        internal void Step(float dt)
        {
            dt *= timeScale;
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            GotoInternal(elapsed + dt, true);
        }

        internal abstract void GotoInternal(float t, bool fire);

        /// <summary>Marks the completion (callback and auto-kill once, when fired) or clears it.</summary>
        protected void SetComplete(bool done, bool fire)
        {
            if (!done) { isComplete = false; return; }
            if (isComplete) return;
            isComplete = true;
            if (!fire) return;
            if (onComplete != null)
            {
                try { onComplete(); }
                catch (Exception e) { Engine.Report(e); }
            }
            if (autoKillOnComplete && parent == null) Kill();
        }

        internal static float Ease(EaseType type, float t)
        {
            if (type == EaseType.Linear) return t;
            string name = type.ToString();
            Func<float, float> ein = EaseIn(name.Substring(name.StartsWith("EaseInOut") ? 9 : name.StartsWith("EaseOut") ? 7 : 6));
            // Here EaseInOutBack reuses the in-curve's overshoot of 1.70158 for both halves.
            // HOTween, following Penner's equations, multiplies the in-out overshoot by 1.525, so
            // its swing past the ends is larger.
            if (name.StartsWith("EaseInOut")) return t < 0.5f ? ein(2f * t) * 0.5f : 1f - ein(2f - 2f * t) * 0.5f;
            if (name.StartsWith("EaseOut")) return 1f - ein(1f - t);
            return ein(t);
        }

        /// <summary>The ease-in curve of each family; out and in-out are built from it.</summary>
        static Func<float, float> EaseIn(string family)
        {
            switch (family)
            {
                case "Sine": return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case "Quad": return t => t * t;
                case "Cubic": return t => t * t * t;
                case "Expo": return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case "Back": return t => t * t * (2.70158f * t - 1.70158f);
                default: return t => 1f - BounceOut(1f - t);
            }
        }

        static float BounceOut(float t)
        {
            // Four parabolic arcs of shrinking height that touch 1 at t = 1/2.75, 2/2.75…
            const float k = 7.5625f;
            if (t < 1f / 2.75f) return k * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }
    }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// Only these ease types exist in this stub. HOTween's EaseType also has the remaining members
    /// of each family, such as EaseInQuad, EaseInOutCubic or EaseInBounce, as well as the Elastic
    /// eases.
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine, EaseOutQuad,
        EaseInCubic, EaseOutCubic, EaseOutExpo,
        EaseInOutBack, EaseInOutBounce
    }

    /// <summary>
    /// HOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// HOTween can also update tweens in LateUpdate or FixedUpdate; this stub has only these two,
    /// and both are stepped from Update.
    /// </summary>
    public enum UpdateType { Update, TimeScaleIndependentUpdate }

    public interface IHOTweenComponent { }

    /// <summary>Creates tweens; its hidden instance (made on first use, kept across levels) steps them each frame.</summary>
    public class HOTween : MonoBehaviour
    {
        internal static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
        static HOTween _driver;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var t = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
            Register(t);
            return t;
        }

        internal static void Register(ABSTweenComponent t)
        {
            if (!_driver)
            {
                var go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                _driver = go.AddComponent<HOTween>();
            }
            running.Add(t);
        }

        void Update()
        {
            foreach (ABSTweenComponent t in running.ToArray())
            {
                if (t.killed || t.parent != null) continue;
                if (t is Tweener tw && tw.target is Object o && !o) { t.Kill(); continue; }
                if (t.isPaused || t.isComplete) continue;
                t.Step(t.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        static void ResetStatics()
        {
            running.Clear();
            _driver = null;
        }
    }

    /// <summary>Settings for HOTween.To, chained.</summary>
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, KeyValuePair<object, bool>>> props = new List<KeyValuePair<string, KeyValuePair<object, bool>>>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Holoville.HOTween.UpdateType updateType;
        internal bool autoKill = true;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }

        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Add(new KeyValuePair<string, KeyValuePair<object, bool>>(p_propName, new KeyValuePair<object, bool>(p_endVal, p_isRelative)));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
        public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
        public TweenParms UpdateType(UpdateType p_updateType) { updateType = p_updateType; return this; }
        public TweenParms AutoKill(bool p_active) { autoKill = p_active; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
    }

    /// <summary>Tweens named fields or properties (public or not) of one target.</summary>
    public class Tweener : ABSTweenComponent
    {
        enum Kind { Float, Int, Vector2, Vector3, Color, Quaternion, Euler }

        class Prop
        {
            public Func<object> get;
            public Action<object> set;
            public Kind kind;
            public object endVal;
            public bool relative;
            public Vector4 start, end;
        }

        internal readonly object target;
        readonly List<Prop> _props = new List<Prop>();
        readonly EaseType _ease;
        bool _started;

        internal Tweener(object target, float duration, TweenParms p)
        {
            this.target = target;
            this.duration = Mathf.Max(0f, duration);
            _ease = p.ease;
            delay = delayLeft = p.delay;
            loops = p.loops;
            loopType = p.loopType;
            updateType = p.updateType;
            autoKillOnComplete = p.autoKill;
            onComplete = p.onComplete;
            foreach (var kv in p.props)
            {
                Prop prop = Bind(kv.Key, kv.Value.Key);
                if (prop == null) { Debug.LogWarning("HOTween: no tweenable '" + kv.Key + "' on " + target); continue; }
                prop.endVal = kv.Value.Key;
                prop.relative = kv.Value.Value;
                _props.Add(prop);
            }
        }

        Prop Bind(string name, object endVal)
        {
            if (target == null) return null;
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var prop = new Prop();
            Type type = null;
            for (Type t = target.GetType(); t != null && type == null; t = t.BaseType)
            {
                PropertyInfo pi = t.GetProperty(name, all);
                if (pi != null && pi.CanRead && pi.CanWrite)
                {
                    type = pi.PropertyType;
                    prop.get = () => pi.GetValue(target, null);
                    prop.set = v => pi.SetValue(target, v, null);
                    continue;
                }
                FieldInfo fi = t.GetField(name, all);
                if (fi == null) continue;
                type = fi.FieldType;
                prop.get = () => fi.GetValue(target);
                prop.set = v => fi.SetValue(target, v);
            }
            if (type == typeof(float)) prop.kind = Kind.Float;
            else if (type == typeof(int)) prop.kind = Kind.Int;
            else if (type == typeof(Vector2)) prop.kind = Kind.Vector2;
            else if (type == typeof(Vector3)) prop.kind = Kind.Vector3;
            else if (type == typeof(Color)) prop.kind = Kind.Color;
            else if (type == typeof(Quaternion)) prop.kind = endVal is Vector3 ? Kind.Euler : Kind.Quaternion;
            else return null;
            return prop;
        }

        static Vector4 ToV4(object v)
        {
            switch (v)
            {
                case Vector2 a: return new Vector4(a.x, a.y, 0f, 0f);
                case Vector3 a: return new Vector4(a.x, a.y, a.z, 0f);
                case Color a: return new Vector4(a.r, a.g, a.b, a.a);
                case Quaternion a: return new Vector4(a.x, a.y, a.z, a.w);
                case IConvertible a: return new Vector4(a.ToSingle(null), 0f, 0f, 0f);
                default: return Vector4.zero;
            }
        }

        /// <summary>Reads the start values (when the tween first runs, after its delay).</summary>
        void Startup()
        {
            _started = true;
            foreach (Prop p in _props)
            {
                object cur = p.get();
                p.start = p.kind == Kind.Euler ? ((Quaternion)cur).eulerAngles : ToV4(cur);
                p.end = ToV4(p.endVal);
                if (!p.relative) continue;
                if (p.kind == Kind.Quaternion) p.end = ToV4(Q(p.start) * Q(p.end));
                else p.end = p.start + p.end;
            }
        }

        static Quaternion Q(Vector4 v) { return new Quaternion(v.x, v.y, v.z, v.w); }

        internal override void GotoInternal(float t, bool fire)
        {
            float full = fullDuration;
            elapsed = Mathf.Clamp(t, 0f, full);
            if (!_started)
            {
                if (t <= 0f) { isComplete = false; return; }
                Startup();
            }
            float local = duration;
            int loop = 0;
            if (duration > 0f && elapsed < full)
            {
                loop = (int)(elapsed / duration);
                local = elapsed - loop * duration;
            }
            else if (loops > 1) loop = loops - 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Apply(duration > 0f ? Ease(_ease, local / duration) : 1f);
            SetComplete(elapsed >= full, fire);
        }

        void Apply(float r)
        {
            if (target is Object o && !o) return;
            foreach (Prop p in _props)
            {
                Vector4 v = p.start + (p.end - p.start) * r;
                object value;
                switch (p.kind)
                {
                    case Kind.Float: value = v.x; break;
                    case Kind.Int: value = Mathf.RoundToInt(v.x); break;
                    case Kind.Vector2: value = new Vector2(v.x, v.y); break;
                    case Kind.Vector3: value = new Vector3(v.x, v.y, v.z); break;
                    case Kind.Color: value = new Color(v.x, v.y, v.z, v.w); break;
                    case Kind.Euler: value = Quaternion.Euler(v.x, v.y, v.z); break;
                    default: value = Quaternion.SlerpUnclamped(Q(p.start), Q(p.end), r); break;
                }
                try { p.set(value); }
                catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
            }
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline; created paused.</summary>
    public class Sequence : ABSTweenComponent
    {
        class Item
        {
            public float time;
            public ABSTweenComponent tween;
            public TweenDelegate.TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> _items = new List<Item>();

        public Sequence()
        {
            isPaused = true;
            HOTween.Register(this);
        }

        public float Insert(float p_time, IHOTweenComponent p_twMember)
        {
            var tw = (ABSTweenComponent)p_twMember;
            HOTween.running.Remove(tw);
            tw.parent = this;
            Add(new Item { time = p_time, tween = tw });
            duration = Mathf.Max(duration, p_time + tw.delay + tw.fullDuration);
            return duration;
        }

        public void InsertCallback(float p_time, TweenDelegate.TweenCallback p_callback)
        {
            Add(new Item { time = p_time, callback = p_callback });
            duration = Mathf.Max(duration, p_time);
        }

        void Add(Item item)
        {
            int i = _items.Count;
            while (i > 0 && _items[i - 1].time > item.time) i--;
            _items.Insert(i, item);
        }

        public override void Kill()
        {
            base.Kill();
            foreach (Item it in _items) if (it.tween != null) it.tween.Kill();
        }

        internal override void GotoInternal(float t, bool fire)
        {
            elapsed = Mathf.Clamp(t, 0f, duration);
            // Members not reached yet go back to their start, latest first; then the others are
            // placed in time order, so the later ones win on a shared property.
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                Item it = _items[i];
                if (it.tween != null && !it.tween.killed && elapsed < it.time + it.tween.delay && (it.tween.elapsed > 0f || it.tween.isComplete))
                    it.tween.GotoInternal(0f, false);
            }
            foreach (Item it in _items.ToArray())
            {
                if (killed) return;
                if (it.callback != null)
                {
                    if (elapsed < it.time || (elapsed <= 0f && !fire)) it.fired = false;
                    else if (fire && !it.fired)
                    {
                        it.fired = true;
                        try { it.callback(); }
                        catch (Exception e) { Engine.Report(e); }
                    }
                }
                else if (!it.tween.killed && elapsed >= it.time + it.tween.delay)
                    it.tween.GotoInternal(elapsed - it.time - it.tween.delay, fire);
            }
            SetComplete(elapsed >= duration, fire);
        }
    }

    /// <summary>A tweened number that is not bound to any object.</summary>
    public class TweenVar
    {
        readonly float _start, _end, _duration;
        readonly EaseType _ease;

        public float value { get; private set; }

        public TweenVar(float p_startVal, float p_endVal, float p_duration, EaseType p_easeType)
        {
            _start = value = p_startVal;
            _end = p_endVal;
            _duration = p_duration;
            _ease = p_easeType;
        }

        /// <summary>Sets and returns the value at the elapsed time (clamped to the duration).</summary>
        public float Update(float p_elapsed)
        {
            float r = _duration > 0f ? Mathf.Clamp01(p_elapsed / _duration) : 1f;
            value = _start + (_end - _start) * ABSTweenComponent.Ease(_ease, r);
            return value;
        }
    }
}

/// <summary>Visual Editor base: the tweens set up in the inspector.</summary>
public class ABSHOTweenEditorElement : MonoBehaviour
{
    public List<HOTweenManager.HOTweenData> tweenDatas = new List<HOTweenManager.HOTweenData>();
    public float globalDelay;
    public float globalTimeScale = 1f;
}

public class HOTweenManager : ABSHOTweenEditorElement
{
    /// <summary>One tween as the Visual Editor stores it.</summary>
    [Serializable]
    public class HOTweenData
    {
        public string id = "";
        public Object target;
        public string propertyName;
        public object endValue;
        public bool isRelative;
        public float duration = 1f;
        public EaseType easeType = EaseType.EaseOutQuad;
        public float delay;
        public int loops = 1;
        public LoopType loopType;
        public UpdateType updateType;
        public bool autoKill = true;
        /// <summary>Created paused (played later, e.g. by a timeline event).</summary>
        public bool paused;
    }

    public static Tweener CreateTween(HOTweenData p_twData, float p_globalDelay, float p_globalTimeScale)
    {
        var parms = new TweenParms().Ease(p_twData.easeType).Delay(p_twData.delay + p_globalDelay)
            .Loops(p_twData.loops, p_twData.loopType).UpdateType(p_twData.updateType).AutoKill(p_twData.autoKill);
        if (!string.IsNullOrEmpty(p_twData.propertyName)) parms.Prop(p_twData.propertyName, p_twData.endValue, p_twData.isRelative);
        Tweener t = HOTween.To(p_twData.target, p_twData.duration, parms);
        t.id = p_twData.id ?? "";
        t.timeScale = p_globalTimeScale;
        if (p_twData.paused) t.Pause();
        return t;
    }
}

/// <summary>Builds its tweens on Awake (TEHotween may send Awake again to get them).</summary>
public class HOTweenComponent : ABSHOTweenEditorElement
{
    public bool destroyAfterSetup = true;
    public List<Tweener> generatedTweeners;

    void Awake()
    {
        generatedTweeners = new List<Tweener>();
        foreach (HOTweenManager.HOTweenData data in tweenDatas)
            generatedTweeners.Add(HOTweenManager.CreateTween(data, globalDelay, globalTimeScale));
        if (destroyAfterSetup) Destroy(this);
    }
}

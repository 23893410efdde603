// Stand-in for the Unity engine's player loop, with Time, Application, Resources, Debug and the
// script attributes. Not the engine: a host-side entry (Engine) that the example and the tests call to
// build scenes and run frames, sending the engine's messages (Awake, OnEnable, Start, Update,
// coroutines, LateUpdate, the cameras' render messages, OnGUI, OnDisable, OnDestroy) by name through
// reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
        internal static readonly object NextFrame = new object();
        internal static bool atEndOfFrame;
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> _destroyLater = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, Action> _levels = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static int _building;
        internal static string levelToLoad;

        /// <summary>Exceptions thrown by the game's messages and coroutines; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        #region Host API
        /// <summary>Builds objects as a scene load does: inspector fields are set first, then every
        /// active object gets Awake and OnEnable, and Start comes before its first Update.</summary>
        public static void BuildScene(Action build)
        {
            _building++;
            try { build(); }
            finally { _building--; }
            if (_building == 0)
                foreach (GameObject g in LiveObjects())
                    if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Wake(c);
        }

        /// <summary>A prefab: an object outside the scene, for Resources.Load and Instantiate.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        /// <summary>What Application.LoadLevel(name) builds after it has cleared the old scene.</summary>
        public static void AddLevel(string name, Action build) { _levels[name] = build; }

        /// <summary>Runs one frame of deltaTime unscaled seconds.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            atEndOfFrame = false;
            for (int i = _destroyLater.Count - 1; i >= 0; i--)
                if (_destroyLater[i].Key <= Time.time) { QueueDestroy(_destroyLater[i].Value, 0f); _destroyLater.RemoveAt(i); }
            Physics.Step(Time.deltaTime);

            foreach (MonoBehaviour mb in Running())
                if (!mb.started && Runs(mb)) { mb.started = true; StartRoutine(mb, Send(mb, "Start", null, true)); }
            foreach (MonoBehaviour mb in Running()) if (mb.started && Runs(mb)) Send(mb, "Update", null, false);
            foreach (MonoBehaviour mb in Running())
                foreach (Coroutine c in mb.coroutines.ToArray()) if (!mb.destroyed && mb.gameObject.activeInHierarchy) c.Step();
            foreach (MonoBehaviour mb in Running()) if (mb.started && Runs(mb)) Send(mb, "LateUpdate", null, false);
            // Rendering (nothing drawn): each enabled camera in depth order tells its scripts, then OnGUI.
            foreach (Camera cam in SceneObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray())
                foreach (string m in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                    foreach (Component c in cam.gameObject.components.ToArray()) if (c is MonoBehaviour mb && Runs(mb)) Send(mb, m, null, false);
            // OnGUI goes out once per frame here, while Unity calls it once per GUI event, which
            // means at least Layout and Repaint each frame. The render pass above likewise sends
            // no OnWillRenderObject, OnRenderObject or OnRenderImage, all of which Unity sends
            // while drawing.
            foreach (MonoBehaviour mb in Running()) if (mb.started && Runs(mb)) Send(mb, "OnGUI", null, false);

            atEndOfFrame = true;
            foreach (Coroutine c in endOfFrame.ToArray()) { endOfFrame.Remove(c); c.Step(); }
            // Destruction happens only here, after rendering, OnGUI and end-of-frame coroutines.
            // Unity finishes a Destroy after the current Update loop but before rendering, so in
            // this stub render messages and OnGUI can still reach an object destroyed that frame.
            while (_destroyQueue.Count > 0)
            {
                Object o = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                if (!o.destroyed) DestroyNow(o);
            }
            if (levelToLoad != null) LoadPendingLevel();
        }

        /// <summary>Runs frames until seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame(deltaTime);
            }
            return condition();
        }

        /// <summary>The player quits: OnApplicationQuit goes out and PlayerPrefs are written.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit goes out here, and objects stay alive after Quit. A Unity
            // player that quits also tears the scene down and sends OnDisable and OnDestroy, which
            // this stub never does.
            foreach (MonoBehaviour mb in Running()) if (mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in Running()) if (mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationFocus", focus, false);
        }

        /// <summary>A fresh start of the player: every object is gone and the stand-ins' state is
        /// cleared (each type's static ResetStatics, if it has one); PlayerPrefs are read again from disk.</summary>
        public static void Reset()
        {
            foreach (Object o in Object.all.ToArray()) o.destroyed = true;
            Object.all.Clear();
            gameObjects.Clear();
            _destroyQueue.Clear();
            _destroyLater.Clear();
            endOfFrame.Clear();
            _levels.Clear();
            levelToLoad = null;
            Errors.Clear();
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                MethodInfo m = t.GetMethod("ResetStatics", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
                if (m != null) m.Invoke(null, null);
            }
        }
        #endregion

        #region Scene
        internal static IEnumerable<GameObject> LiveObjects()
        {
            return gameObjects.Where(g => !g.destroyed && !g.isAsset).ToArray();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in LiveObjects())
                foreach (Component c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

        static bool Live(GameObject g) { return !g.destroyed && !g.isAsset && _building == 0; }

        internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in LiveObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static Object[] ToArray(Type type, IEnumerable<Object> items)
        {
            Object[] list = items.ToArray();
            Array typed = Array.CreateInstance(type, list.Length);
            Array.Copy(list, typed, list.Length);
            return typed as Object[] ?? list;
        }

        internal static List<GameObject> Hierarchy(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }
        #endregion

        #region Lifecycle
        internal static void ComponentAdded(Component c)
        {
            if (Live(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake", null, false);
            }
            if (c is Behaviour b && b.enabled && !c.enableSent && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enableSent = true;
                Send(c, "OnEnable", null, false);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (!Live(go)) return;
            foreach (GameObject g in Hierarchy(go))
            {
                if (nowActive)
                {
                    if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Wake(c);
                }
                else if (g.activeFlag || g == go)
                    foreach (Component c in g.components.ToArray()) Disable(c);
            }
        }

        static void Disable(Component c)
        {
            if (c.enableSent)
            {
                c.enableSent = false;
                Send(c, "OnDisable", null, false);
            }
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !Live(b.gameObject)) return;
            if (b.enabled && b.awoken && !b.enableSent && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable", null, false);
            }
            else if (!b.enabled && b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable", null, false);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f) _destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!obj.destroyQueued) { obj.destroyQueued = true; _destroyQueue.Add(obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<GameObject> all = Hierarchy(go);
                if (go.activeInHierarchy) foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) Disable(c);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed) Send(c, "OnDestroy", null, false);
                        c.destroyed = true;
                        Object.all.Remove(c);
                    }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    gameObjects.Remove(g);
                    Object.all.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                Disable(c);
                if (c.awoken) Send(c, "OnDestroy", null, false);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                Object.all.Remove(c);
            }
            else
            {
                obj.destroyed = true;
                Object.all.Remove(obj);
            }
        }

        static void LoadPendingLevel()
        {
            string name = levelToLoad;
            levelToLoad = null;
            // Every root not kept on load is destroyed even when no builder exists for the name,
            // so an unknown level leaves an empty scene and a loadedLevel of -1. Unity instead
            // logs an error for a level missing from the build settings and keeps the current
            // scene.
            foreach (GameObject g in LiveObjects())
                if (g.transform.parent == null && !g.keepOnLoad && !g.destroyed) DestroyNow(g);
            Application.loadedLevelName = name;
            Application.loadedLevel = _levels.Keys.ToList().IndexOf(name);
            Time.timeSinceLevelLoad = 0f;
            Action build;
            if (_levels.TryGetValue(name, out build)) BuildScene(build);
            foreach (MonoBehaviour mb in Running())
                if (mb.gameObject.activeInHierarchy) Send(mb, "OnLevelWasLoaded", Application.loadedLevel, false);
        }
        #endregion

        #region Messages
        static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (_methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters);
            _methods[(type, name)] = m;
            return m;
        }

        internal static bool Has(object target, string method) { return Find(target.GetType(), method) != null; }

        /// <summary>Calls the named method if the target has it; exceptions are logged, as the engine does.</summary>
        internal static object Send(object target, string method, object arg, bool wantResult)
        {
            MethodInfo m = Find(target.GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        internal static bool SendToObject(GameObject go, string method, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && Has(c, method)) { found = true; Send(c, method, arg, false); }
            return found;
        }

        static void StartRoutine(MonoBehaviour mb, object result)
        {
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject go) return CloneHierarchy(go, position, rotation);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                CloneHierarchy(c.gameObject, position, rotation, map);
                return map[c];
            }
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneHierarchy(GameObject original, Vector3? position, Quaternion? rotation, Dictionary<Object, Object> map = null)
        {
            map = map ?? new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = null;
            _building++;
            try
            {
                foreach (GameObject g in Hierarchy(original))
                {
                    var copy = new GameObject(g == original ? g.name + "(Clone)" : g.name);
                    copy.tag = g.tag;
                    copy.layer = g.layer;
                    copy.activeFlag = g.activeFlag;
                    map[g] = copy;
                    map[g.transform] = copy.transform;
                    if (root == null) root = copy;
                    else copy.transform.SetParent((Transform)map[g.transform.parent], false);
                    copy.transform.localPosition = g.transform.localPosition;
                    copy.transform.localRotation = g.transform.localRotation;
                    copy.transform.localScale = g.transform.localScale;
                    foreach (Component c in g.components)
                    {
                        if (c is Transform || c.destroyed) continue;
                        var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                        cc.go = copy;
                        copy.components.Add(cc);
                        map[c] = cc;
                        pairs.Add(new KeyValuePair<Component, Component>(c, cc));
                    }
                }
                foreach (var p in pairs)
                {
                    CopyFields(p.Key, p.Value, map, 0);
                    if (p.Key is Behaviour b) ((Behaviour)p.Value).enabled = b.enabled;
                }
                root.transform.position = position ?? original.transform.position;
                root.transform.rotation = rotation ?? original.transform.rotation;
                root.transform.localScale = original.transform.lossyScale;
            }
            finally { _building--; }
            if (_building == 0 && root.activeInHierarchy)
                foreach (GameObject g in Hierarchy(root)) if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Wake(c);
            return root;
        }

        static readonly Type[] _engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(GameObject), typeof(Transform) };

        /// <summary>Copies what the engine serializes: the game's public and [SerializeField] fields
        /// (the stand-ins' own state whole), with references into the copied hierarchy pointing at the copies.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && Array.IndexOf(_engineBases, t) < 0 && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engineType) continue;
                    if (!engineType && !((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!engineType && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth, engineType));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.IsSerializable;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool engineType)
        {
            if (v == null || v is string || v is Delegate) return v;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1, engineType), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map, depth + 1, engineType));
                return list;
            }
            if (t.IsValueType || engineType || depth > 7 || !t.IsSerializable) return v;
            object clone = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, clone, map, depth + 1);
            return clone;
        }
        #endregion
    }

    public sealed class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Here this is the sum of the frame steps given to Engine.Frame, not wall-clock time as in
        /// Unity. It advances only when frames run, and by exactly their deltaTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        static void ResetStatics()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

    /// <summary>
    /// platform has a setter in this stub so the host can pick the platform; in Unity,
    /// Application.platform is read-only.
    /// </summary>
    public sealed class Application
    {
        /// <summary>The platform the player runs on; the host sets it.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }

        /// <summary>At the end of the frame: the objects not kept by DontDestroyOnLoad go, the level
        /// that the host added under the name is built, and OnLevelWasLoaded goes out.</summary>
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }

        static void ResetStatics()
        {
            platform = RuntimePlatform.WindowsPlayer;
            loadedLevelName = "";
            loadedLevel = 0;
        }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>Host side: puts an asset (a prefab, material, clip…) under a path in a Resources folder.</summary>
        public static void Register(string path, Object asset) { _assets[path] = asset; }

        public static Object Load(string path)
        {
            Object o;
            return _assets.TryGetValue(path, out o) && o ? o : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>Every live object of the type, assets and inactive objects included.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Engine.ToArray(type, Object.all.Where(o => type.IsInstanceOfType(o) && !o.destroyed));
        }

        /// <summary>
        /// Does nothing in this stub; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Returns null here and frees nothing; Unity starts unloading unused assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static object UnloadUnusedAssets() { return null; }

        static void ResetStatics() { _assets.Clear(); }
    }

    public sealed class Debug
    {
        /// <summary>
        /// Settable here; in Unity, Debug.isDebugBuild is read-only and reflects whether the player
        /// is a development build.
        /// </summary>
        public static bool isDebugBuild { get; set; } = true;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
    }

    /// <summary>
    /// The menu name is dropped here; Unity's AddComponentMenu keeps it in its componentMenu
    /// property.
    /// </summary>
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }

    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// min and max are dropped here; Unity's RangeAttribute stores them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}

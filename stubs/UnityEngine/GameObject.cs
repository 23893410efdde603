// Stand-in for the Unity engine's GameObject: components, active state, tag and layer, messages and
// look-ups in the scene. Own code, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool keepOnLoad;
        internal bool asset;
        readonly Transform _transform;

        /// <summary>
        /// Any string is stored and later compared as it is, unlike Unity, which throws when a tag
        /// that is not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored here, unlike Unity, which logs an error for a layer outside 0 to 31
        /// and does not set it.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            Engine.gameObjects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.parent)
                    if (!t.gameObject.activeFlag) return false;
                return true;
            }
        }

        /// <summary>A prefab or other asset: not in the scene, so nothing on it runs.</summary>
        internal bool isAsset { get { return _transform.root.gameObject.asset; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in r.types)
                    if (GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(componentType);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// Components on inactive objects are returned here too, unlike Unity, whose
        /// GetComponentInParent by default returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (GameObject g in Engine.Hierarchy(this))
                if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the named method, public or not, on every component of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in Engine.Hierarchy(this))
                if (g.activeInHierarchy) received |= Engine.SendToObject(g, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>An active object by name, or by a path of names from a root.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    if (g.transform.parent == null && path.StartsWith(g.name + "/"))
                    {
                        Transform t = g.transform.Find(path.Substring(g.name.Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (g.name == name) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in Engine.LiveObjects()) if (g.tag == tag && g.activeInHierarchy) list.Add(g);
            return list.ToArray();
        }
    }
}

// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: GameObject
// (components, active state, messages by name, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects and their components are kept in plain lists that GetComponent, Find and SendMessage
    /// walk through. On an object marked placeholder, GetComponent makes a missing component and
    /// fills it on request, where Unity would simply return null.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        // placeholder: built by the host or made for missing content; asset: a loaded prefab, not in the scene;
        // keep: DontDestroyOnLoad.
        internal bool active = true, placeholder, asset, keep;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            placeholder = EngineHost.building;
            all.Add(this);
            transform = (Transform)Create(typeof(Transform));
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        // Active in a scene: messages, Update and coroutines run only on such objects.
        internal bool Live { get { return activeInHierarchy && !transform.root.gameObject.asset && !dead; } }

        public Animation animation { get { return GetComponent<Animation>(); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineHost.SyncTree(this);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal Component Create(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) EngineHost.behaviours.Add(m);
            return c;
        }

        Component Add(Type t)
        {
            for (var b = t; b != typeof(MonoBehaviour) && b != null; b = b.BaseType)
                foreach (var a in b.GetCustomAttributesData())
                    if (a.AttributeType == typeof(RequireComponent) && a.ConstructorArguments[0].Value is Type r && GetComponent(r) == null)
                        Add(r);
            var c = Create(t);
            if (placeholder) Fill(c);
            if (c is MonoBehaviour m) EngineHost.Sync(m);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            return placeholder && !dead && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? Add(type) : null;
        }

        public Component GetComponent(string type)
        {
            // A component of the named type or of a type derived from it, as GetComponent(Type) finds.
            foreach (var c in components)
                for (var t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T x) list.Add(x);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>();
            // On a placeholder object, a search that finds nothing falls back to GetComponent,
            // which can add the component to this object itself; Unity returns null here instead.
            return found.Length > 0 ? found[0] : placeholder ? GetComponent<T>() : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(transform, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list, bool inactive)
        {
            foreach (var c in t.gameObject.components)
                if (c is T x) list.Add(x);
            foreach (var child in t.children)
                if (inactive || child.gameObject.active) Collect(child, list, inactive);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { Deliver(methodName, null, false, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(methodName, value, true, options); }

        void Deliver(string name, object value, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            if (Live)
                foreach (var c in components.ToArray())
                {
                    if (!(c is MonoBehaviour m) || m.dead) continue;
                    var mi = (hasArg ? EngineHost.Method(m.GetType(), name, value) : null) ?? EngineHost.Method(m.GetType(), name, 0);
                    if (mi == null) continue;
                    received = true;
                    EngineHost.Call(m, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // By name, or by path "a/b" (a leading "/" anchors the path at a root); active objects only.
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in all.ToArray())
            {
                if (go.name != parts[parts.Length - 1] || !go.Live) continue;
                var t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
                if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }
    }
}

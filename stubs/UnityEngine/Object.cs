// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: Object (Unity null,
// Destroy, Instantiate, FindObjectOfType) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.dead, bn = (object)b == null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return (object)o != null && !o.dead; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f) { if (obj) EngineHost.toDestroy.Add((obj, EngineHost.time + t)); }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); EngineHost.Purge(); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in GameObject.all.ToArray())
                if (go.Live)
                    foreach (var c in go.components)
                        if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var o = Instantiate(original);
            var tr = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (tr) { tr.position = position; tr.rotation = rotation; }
            return o;
        }

        public static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                EngineHost.defer++;
                var root = Clone(src, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                foreach (var v in map.Values)
                    if (v is MonoBehaviour m) EngineHost.deferred.Add(m);
                EngineHost.EndDefer();
                return map[original];
            }
            // Only a shallow copy is made here, so the clone shares every list, array and other
            // reference field with the original. Unity instead copies a ScriptableObject or other
            // asset through serialization, so its serialized lists and nested objects come out as
            // separate copies.
            var copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject Clone(GameObject s, Dictionary<Object, Object> map, Transform parent = null)
        {
            var g = new GameObject(s.name) { active = s.active, tag = s.tag, layer = s.layer };
            g.placeholder |= s.placeholder;
            map[s] = g;
            map[s.transform] = g.transform;
            if (parent) g.transform.SetParent(parent, false);
            g.transform.CopyLocal(s.transform);
            foreach (var sc in s.components)
                if (sc != s.transform) map[sc] = g.Create(sc.GetType());
            foreach (var child in s.transform.children)
                Clone(child.gameObject, map, g.transform);
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    object v = f.GetValue(src);
                    bool serialized = Serialized(f);
                    if (v is Array || v is IList && f.FieldType.IsGenericType)
                    {
                        if (!serialized) continue;
                        var l = (IList)v;
                        var n = v is Array ? Array.CreateInstance(f.FieldType.GetElementType(), l.Count) : (IList)Activator.CreateInstance(f.FieldType);
                        for (int i = 0; i < l.Count; i++)
                            if (n is Array a) a.SetValue(Remap(l[i], map), i); else n.Add(Remap(l[i], map));
                        v = n;
                    }
                    else if (v is Object) v = Remap(v, map);
                    else if (!serialized && v != null && !(v is string) && !f.FieldType.IsValueType) continue;
                    // A serialized field that holds a plain class instance is handed over by
                    // reference, and so is each such element of a copied list, so the clone and
                    // the original share it. Unity's Instantiate gives the clone its own copies of
                    // these.
                    f.SetValue(dst, v);
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            return v is Object o && map.TryGetValue(o, out var m) ? m : v;
        }

        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsStatic && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        // Blank stand-in for missing content: a GameObject (child of parent, or an asset when parent is null)
        // carrying the asked component, or a blank asset of the asked type.
        internal static Object Blank(Type t, string name, GameObject parent)
        {
            if (t != typeof(Object) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            var go = new GameObject(name) { placeholder = true, asset = parent == null };
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : go;
        }

        static int fillDepth;

        internal static void Fill(Component c)
        {
            if (fillDepth >= 4) return;
            fillDepth++;
            try
            {
                for (var t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var ft = f.FieldType;
                        if (f.IsInitOnly || !Serialized(f) || f.GetValue(c) != null) continue;
                        if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                        else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, Blank(ft, f.Name, c.gameObject));
                    }
            }
            finally { fillDepth--; }
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here. Unity's CreateInstance also calls Awake and OnEnable on
        /// the new object, and that does not happen in this stub.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
    }
}

// Stand-in for the Unity engine (not a rebuild): GameObject (name, tag, layer, activity, components, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal enum Kind { Scene, DontDestroy, Prefab }
        internal Kind kind;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        /// <summary>
        /// tag is a plain field, so any string is stored; Unity's tag setter throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// layer is a plain field that takes any int; Unity accepts only layers 0 to 31 and reports
        /// an error for others.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            var tr = rect ? new RectTransform() : new Transform();
            tr.gameObject = this;
            components.Add(tr);
            Core.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        internal bool Live { get { return !destroyed && transform.root.gameObject.kind != Kind.Prefab; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Core.Sync(this);
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { Core.MakeRect(this); return transform; }
            var c = (Component)Core.Create(type);
            c.gameObject = this;
            components.Add(c);
            Core.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            foreach (var go in transform.Walk(includeInactive)) foreach (var c in go.components) if (c is T t) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInParent<T>() { var a = GetComponentsInParent<T>(); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInParent<T>()
        {
            var l = new List<T>();
            if (activeInHierarchy) for (var t = transform; t != null; t = t.parent) foreach (var c in t.gameObject.components) if (c is T x) l.Add(x);
            return l.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots())
            {
                if (!root.activeSelf) continue;
                if (name.Contains("/"))
                {
                    string p = name.TrimStart('/'); int i = p.IndexOf('/');
                    if (root.name != p.Substring(0, i)) continue;
                    var t = root.transform.Find(p.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else foreach (var go in root.transform.Walk(false)) if (go.name == name) return go;
            }
            return null;
        }
    }
}

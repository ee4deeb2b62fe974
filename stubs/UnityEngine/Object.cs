// Stand-in for the Unity engine (not a rebuild): UnityEngine.Object with Unity's null semantics,
// Instantiate, Destroy, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        /// <summary>
        /// Ids count up from 1 across all objects, so each one is positive; Unity gives objects
        /// created at runtime negative ids.
        /// </summary>
        int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
        public override int GetHashCode() { return id; }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c.id = ++nextId; c.objName = objName + "(Clone)"; return c; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Core.QueueDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kind = GameObject.Kind.DontDestroy;
        }

        public static T FindObjectOfType<T>() where T : Object { var l = FindObjectsOfType<T>(); return l.Length > 0 ? l[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var root in Engine.Roots())
                foreach (var go in root.transform.Walk(false))
                {
                    if (go is T g) list.Add(g);
                    foreach (var c in go.components) if (c is T t) list.Add(t);
                }
            return list.ToArray();
        }
    }
}

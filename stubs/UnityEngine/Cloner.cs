// Stand-in for the Unity engine (not a rebuild): Instantiate copies a hierarchy the way the engine does.
// Scripts: public and [SerializeField] fields; stand-in components: all their data; references into the copy
// are pointed at the copy; arrays, lists and [Serializable] classes are copied; delegates are not, except
// UnityEvent listeners on an object (as the editor's persistent ones), pointed at the copy when inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            Core.defer++;
            GameObject copy;
            try
            {
                copy = CopyTree(srcGo.transform, map);
                copy.name = srcGo.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (!position.HasValue) { position = srcGo.transform.position; rotation = srcGo.transform.rotation; }
                if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            }
            finally { Core.defer--; }
            if (Core.defer == 0) Core.Sync(copy);
            return map[original];
        }

        static GameObject CopyTree(Transform src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.gameObject.name, src is RectTransform);
            var s = src.gameObject;
            go.tag = s.tag; go.layer = s.layer;
            if (!s.activeSelf) go.SetActive(false);
            var t = go.transform;
            t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
            if (t is RectTransform rt) rt.sizeDelta = ((RectTransform)src).sizeDelta;
            map[s] = go; map[src] = t;
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Core.Create(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                Core.Added(nc);
                map[c] = nc;
            }
            foreach (var child in src.children) CopyTree(child, map).transform.SetParent(t, false);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var k = type; k != null && k != typeof(Component) && k != typeof(Transform) && k != typeof(object); k = k.BaseType)
            {
                bool stub = k.Assembly == stubs;
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (Ser(t) && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType) || t.Assembly == stubs;
        }

        static bool Ser(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 10) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || typeof(Delegate).IsAssignableFrom(t)) return typeof(Delegate).IsAssignableFrom(t) ? null : v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v)
                    if (!(e is Delegate d)) nl.Add(CopyValue(e, map, depth + 1));
                    else if (d.Target is Object target) // a UnityEvent listener on an object, like a persistent one
                        nl.Add(map.TryGetValue(target, out var mt) ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d);
                return nl;
            }
            // A value-type value is returned as it is, so a [Serializable] struct holding an array
            // or list shares that array or list with the original, whereas Unity gives the copy
            // its own.
            if (t.IsValueType || !(Ser(t) || t.Assembly == stubs)) return v;
            var copy = Core.Create(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn reuses an inactive instance that Recycle put back for the same prefab, or instantiates a
/// new one; either way it comes back active, so its OnEnable runs again. Recycling an object no
/// pool made destroys it. Instances destroyed by a scene load are dropped (Unity null check).
/// </summary>
public static class ObjectPool
{
    static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

    public static GameObject Spawn(this GameObject prefab)
    {
        List<GameObject> list;
        if (!pooled.TryGetValue(prefab, out list))
            pooled[prefab] = list = new List<GameObject>();
        list.RemoveAll(o => o == null);
        GameObject obj;
        if (list.Count > 0)
        {
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            // Forgets the instances a scene load destroyed before adding a new one.
            List<GameObject> dead = new List<GameObject>();
            foreach (GameObject o in prefabOf.Keys)
                if (o == null) dead.Add(o);
            foreach (GameObject o in dead) prefabOf.Remove(o);
            obj = Object.Instantiate(prefab);
            prefabOf[obj] = prefab;
        }
        obj.SetActive(true);
        return obj;
    }

    public static T Spawn<T>(this T prefab) where T : Component
    {
        return prefab.gameObject.Spawn().GetComponent<T>();
    }

    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (!prefabOf.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        List<GameObject> list = pooled[prefab];
        // A second Recycle of the same instance must not pool it twice.
        if (list.Contains(obj)) return;
        obj.SetActive(false);
        list.Add(obj);
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        obj.gameObject.Recycle();
    }
}

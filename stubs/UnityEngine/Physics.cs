// Stand-in for the Unity engine (not a rebuild): plain physics. Box colliders are world axis-aligned bounds;
// each step overlapping pairs that did not overlap before get OnTriggerEnter / OnCollisionEnter; Raycast hits bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center - size * 0.5f), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f))));
                return b;
            }
        }
    }

    public class Rigidbody : Component { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        // The builtin layers and the one the game names (PowerupCollectable).
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, "Powerup" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static bool Active(Collider c) { return !c.destroyed && c.enabled && c.gameObject.Live && c.gameObject.activeInHierarchy; }

        internal static void Simulate()
        {
            var list = Core.colliders.FindAll(Active);
            var bounds = list.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    // Overlap is tested only on world axis-aligned bounds, so rotated or non-box
                    // colliders count as touching sooner than they would with Unity's exact
                    // shapes.
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    Rigidbody ra = list[i].attachedRigidbody, rb = list[j].attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    var pair = (list[i], list[j]);
                    now.Add(pair);
                    // Only enter messages come from here; unlike Unity, nothing is sent as a pair
                    // keeps touching or separates (no Stay or Exit messages).
                    if (!touching.Contains(pair)) enter.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in enter)
            {
                if (!Active(a) || !Active(b)) continue;
                Deliver(a, b); Deliver(b, a);
            }
        }

        static void Deliver(Collider self, Collider other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            // The Collision handed to scripts here carries only the other collider, while Unity's
            // also gives contact points and relative velocity.
            object arg = trigger ? (object)other : new Collision { collider = other };
            string msg = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            Core.SendToObject(self.gameObject, msg, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Core.SendToObject(rb.gameObject, msg, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (var c in Core.colliders)
            {
                if (!Active(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // A ray that starts inside a box hits it at distance 0 in this stub, whereas Unity
                // does not report colliders that contain the ray's origin.
                float d = Enter(c.bounds, origin, dir);
                if (d >= 0 && d <= best) { best = d; hit = true; hitInfo = new RaycastHit { collider = c, distance = d, point = origin + dir * d }; }
            }
            return hit;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Distance along the ray where it enters the box (0 when it starts inside), or -1.
        static float Enter(Bounds b, Vector3 o, Vector3 d)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < lo[i] || os[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            return tmin;
        }

        internal static void Clear() { touching.Clear(); }
    }
}

// Stand-in for the Unity engine (not a rebuild): the player loop behind Engine.Step (messages found by name,
// activation, coroutines, destroys), Time on a simulated clock, Debug, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static float dt, udt, t, ut;
        internal static bool inFixed;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
        public static float unscaledDeltaTime { get { return udt; } }
        /// <summary>
        /// Inside FixedUpdate this still gives the frame's time, whereas Unity returns
        /// Time.fixedTime there.
        /// </summary>
        public static float time { get { return t; } }
        public static float unscaledTime { get { return ut; } }
        /// <summary>
        /// Follows the simulated unscaled clock rather than wall-clock time as in Unity, so
        /// WaitForSecondsRealtime counts stepped frame time.
        /// </summary>
        public static float realtimeSinceStartup { get { return ut; } }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        /// <summary>
        /// Log, LogWarning and DrawRay discard their input in this stub, and LogError only writes
        /// to standard error; Unity records all of these in its console and log.
        /// </summary>
        public static void Log(object message) { }
        public static void LogWarning(object message) { }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    internal static class Core
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int defer, frame;

        internal static void LogException(Exception e)
        {
            Engine.Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var k = type; k != null && k != typeof(MonoBehaviour) && found == null; k = k.BaseType)
                foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            return methods[key] = found;
        }

        // A message method may leave out its parameter; one returning IEnumerator (IEnumerator Start) runs as a coroutine.
        internal static void Send(Component c, string message, params object[] args)
        {
            var m = FindMethod(c.GetType(), message, args.Length);
            if (m == null && args.Length > 0) { m = FindMethod(c.GetType(), message, 0); args = null; }
            if (m == null) return;
            object r = null;
            try { r = m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            if (r is IEnumerator routine && c is MonoBehaviour b) StartCoroutine(b, routine, message);
        }

        // Sends a message to every awake script of a live object (used for physics).
        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, message, args);
        }

        // Brings Awake/OnEnable/OnDisable of an object's scripts and its children's in line with their state.
        internal static void Sync(GameObject go)
        {
            if (defer > 0 || go.destroyed) return;
            foreach (var c in go.components.ToArray()) SyncComponent(c);
            foreach (var t in go.transform.children.ToArray()) Sync(t.gameObject);
        }

        static void SyncComponent(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            var go = b.gameObject;
            if (!b.awoken && go.Live && go.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
            bool want = !b.destroyed && go.Live && go.activeInHierarchy && b.enabled && b.awoken;
            if (want && !b.enabledCalled) { b.enabledCalled = true; Send(b, "OnEnable"); }
            else if (!want && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
            if (!go.activeInHierarchy) StopCoroutines(b, co => true);
        }

        // Like the engine, makes scripts whose only constructors take arguments too (without running one).
        internal static object Create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (c is Collider col) colliders.Add(col);
            if (defer == 0) SyncComponent(c);
        }

        internal static void EndDefer(GameObject only)
        {
            if (--defer > 0) return;
            if (only != null) Sync(only);
            else foreach (var r in roots.ToArray()) Sync(r);
        }

        internal static void MakeRect(GameObject go)
        {
            var old = go.transform;
            if (old is RectTransform) return;
            var rt = new RectTransform { gameObject = go, parentT = old.parentT, children = old.children,
                localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            go.components[0] = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (var ch in rt.children) ch.parentT = rt;
        }

        internal static void QueueDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>(go.transform.Walk(true));
                foreach (var g in all) foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour b && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
                foreach (var g in all) foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour b) StopCoroutines(b, co => true); }
                }
                var p = go.transform.parentT;
                if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour b)
                {
                    if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                    StopCoroutines(b, co => true);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy || !owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "?") + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in coroutines.ToArray()) if (co.owner == (object)owner && match(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; co.stack.Clear(); }
                if (co.done) return;
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { co.stack.Push(e2); continue; }
                co.wait = y; co.frame = frame;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            var y = co.wait;
            if (co.frame >= frame || y is WaitForEndOfFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.until;
            if (y is Coroutine c) return c.done;
            if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (y is AsyncOperation op) return op.isDone;
            return true;
        }

        static void Each(string message, Func<MonoBehaviour, bool> when)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.enabledCalled && when(b)) Send(b, message);
        }

        internal static void Step()
        {
            frame++;
            Time.udt = Engine.FrameTime; Time.dt = Engine.FrameTime * Time.timeScale;
            Time.t += Time.dt; Time.ut += Time.udt;
            SceneManager.DoPendingLoad(false);
            Each("Start", b => { if (b.started) return false; b.started = true; return true; });
            if (Time.timeScale > 0)
            {
                fixedTime += Time.dt;
                // This stub caps each frame at 10 fixed steps and carries any remaining time into
                // later frames, whereas Unity bounds the catch-up with Time.maximumDeltaTime.
                for (int n = 0; fixedTime >= Time.fixedDeltaTime * 0.999f && n < 10; n++)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    Time.inFixed = true;
                    Each("FixedUpdate", b => b.started);
                    Time.inFixed = false;
                    Physics.Simulate();
                }
            }
            Each("Update", b => b.started);
            foreach (var co in coroutines.ToArray()) if (!co.done && Ready(co)) Advance(co);
            Each("LateUpdate", b => b.started);
            foreach (var co in coroutines.ToArray()) if (!co.done && co.wait is WaitForEndOfFrame) Advance(co);
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time) { destroys.Remove(d); if (d.Key) DestroyNow(d.Key); }
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            SceneManager.DoPendingLoad(true);
        }
        static float fixedTime;

        internal static void Clear()
        {
            foreach (var r in roots) foreach (var g in r.transform.Walk(true)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            roots.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); destroys.Clear();
            defer = 0; frame = 0; fixedTime = 0;
            Time.dt = Time.udt = Time.t = Time.ut = 0; Time.timeScale = 1f; Time.inFixed = false;
        }
    }
}

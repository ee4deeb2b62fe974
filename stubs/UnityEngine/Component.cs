// Stand-in for the Unity engine (not a rebuild): Component, Behaviour and MonoBehaviour (coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledCalled, started;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        /// <summary>
        /// A tag that is not defined just gives false here, unlike Unity, which reports an error
        /// for it.
        /// </summary>
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get { return on; } set { if (on == value) return; on = value; if (go != null) Core.Sync(go); } }
        public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Core.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Core.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Core.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }
        /// <summary>
        /// Init never calls onHideUnity, since no Facebook dialog is ever shown, and it runs
        /// onInitComplete before Init returns.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) { Core.StopCoroutines(this, c => routine != null && c.stack.Contains(routine)); }
        public void StopCoroutine(Coroutine routine) { Core.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Core.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Core.StopCoroutines(this, c => true); }
    }
}

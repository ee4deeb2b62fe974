// Stand-in for the Unity engine (not a rebuild): the calls the engine itself makes on a game,
// here made by the host and the tests. This class is the stand-in's own; Unity has no such type.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one simulated frame in seconds (unscaled).</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Clears every object, scene, resource, prefab, input and the clock; sets where
        /// PlayerPrefs are kept (a file) and loads them from there.</summary>
        public static void Reset(string prefsFile)
        {
            Core.Clear();
            SceneManager.Clear();
            Resources.assets.Clear();
            Physics.Clear();
            Errors.Clear(); OpenedUrls.Clear(); QuitRequested = false;
            Input.touches.Clear();
            Application.platform = RuntimePlatform.Android; Application.systemLanguage = SystemLanguage.English;
            Random.InitState(0);
            PlayerPrefs.Load(prefsFile);
        }

        /// <summary>Registers the builder of a scene: it creates the scene's objects with
        /// new GameObject / AddComponent / field values. Awake and OnEnable of what it builds run
        /// after it returns, Start before the first Update.</summary>
        public static void RegisterScene(string name, Action build) { SceneManager.builders[name] = build; }

        /// <summary>Makes a prefab: a template outside every scene that never gets messages and
        /// survives scene loads. Components are added to it as usual; Instantiate copies it.</summary>
        public static GameObject CreatePrefab(string name) { return new GameObject(name) { kind = GameObject.Kind.Prefab }; }

        /// <summary>Resources.Load(path) returns this asset.</summary>
        public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

        /// <summary>Loads a scene at once (the first scene of the game).</summary>
        public static void LoadFirstScene(string name) { SceneManager.Load(name); }

        /// <summary>One frame: pending scene load, Start of new behaviours, FixedUpdate and physics
        /// (trigger/collision enter), Update, coroutines, LateUpdate, end of frame, delayed
        /// destroys, a due async scene load. Time advances by FrameTime (scaled by Time.timeScale for Time.deltaTime).</summary>
        public static void Step() { Core.Step(); }

        /// <summary>Steps frames until the given unscaled seconds have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime * 0.001f;
            while (Time.unscaledTime < end) Step();
        }

        /// <summary>A click on a UI object: its Button's onClick when interactable and active,
        /// or a Toggle's flip; IPointerClickHandler components get OnPointerClick.</summary>
        public static bool Click(GameObject target)
        {
            if (!Reachable(target)) return false;
            bool taken = false, groups = true;
            foreach (var g in target.GetComponentsInParent<CanvasGroup>()) groups &= !g.enabled || g.interactable;
            var button = target.GetComponent<UI.Button>();
            if (button != null && button.enabled && button.interactable && groups) { taken = true; button.onClick.Invoke(); }
            var toggle = target.GetComponent<UI.Toggle>();
            if (toggle != null && toggle.enabled && toggle.interactable && groups) { taken = true; toggle.isOn = !toggle.isOn; }
            return Pointer<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData())) || taken;
        }

        /// <summary>Pointer down / up on a UI object: IPointerDownHandler / IPointerUpHandler.</summary>
        public static bool PointerDown(GameObject target) { return Pointer<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData())); }
        public static bool PointerUp(GameObject target) { return Pointer<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData())); }

        // Active, and no CanvasGroup above it blocks raycasts.
        static bool Reachable(GameObject target)
        {
            if (!target || !target.activeInHierarchy) return false;
            foreach (var g in target.GetComponentsInParent<CanvasGroup>()) if (g.enabled && !g.blocksRaycasts) return false;
            return true;
        }

        static bool Pointer<T>(GameObject target, Action<T> call)
        {
            if (!Reachable(target)) return false;
            bool taken = false;
            foreach (var h in target.GetComponents<T>())
            {
                if (h is Behaviour b && !b.enabled) continue;
                taken = true;
                try { call(h); } catch (Exception e) { Core.LogException(e); }
            }
            return taken;
        }

        /// <summary>The touches Input reports from now on (empty list: no touch).</summary>
        public static void SetTouches(IList<Touch> touches) { Input.touches.Clear(); if (touches != null) Input.touches.AddRange(touches); }

        /// <summary>Finds an object by path from the scene roots ("MainCanvas/MainMenu/Play"),
        /// inactive ones included; null when none.</summary>
        public static GameObject FindPath(string path)
        {
            int i = path.IndexOf('/');
            string first = i < 0 ? path : path.Substring(0, i);
            foreach (var root in Roots())
            {
                if (root.name != first) continue;
                if (i < 0) return root;
                var t = root.transform.Find(path.Substring(i + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>Exceptions thrown by scripts during messages, coroutines and events; the engine
        /// logs them to standard error and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The root objects of the loaded scene(s) and the DontDestroyOnLoad ones.</summary>
        public static List<GameObject> Roots() { return Core.roots.FindAll(r => !r.destroyed && r.kind != GameObject.Kind.Prefab); }

        // Added for the host and tests: what Application.OpenURL / Quit were asked.
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
    }
}

// Stand-in for the Unity engine (not a rebuild): UnityEngine.SceneManagement over the scene builders the host
// registers, AsyncOperation, and Resources over the assets it registers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) { return assets.TryGetValue(path, out var a) && a ? a : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static Scene active;
        static string pending;
        static AsyncOperation pendingOp;
        static int pendingFrame;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { pending = sceneName; pendingOp = null; }
        // An async load never completes in the frame that asked for it: it takes effect at the end of
        // the frame after that one (the new scene's Start runs in the next frame).
        public static AsyncOperation LoadSceneAsync(string sceneName) { pending = sceneName; pendingFrame = Core.frame; return pendingOp = new AsyncOperation(); }

        // A LoadScene takes effect as the next frame begins, an async load at the end of a frame.
        internal static void DoPendingLoad(bool endOfFrame)
        {
            if (pending == null || (pendingOp != null) != endOfFrame || endOfFrame && Core.frame <= pendingFrame + 1) return;
            var name = pending; var op = pendingOp;
            pending = null; pendingOp = null;
            Load(name);
            if (op != null) op.isDone = true;
        }

        internal static void Load(string name)
        {
            if (!builders.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: not registered."); return; }
            foreach (var r in Core.roots.ToArray()) if (r.kind == GameObject.Kind.Scene) Core.DestroyNow(r);
            active = new Scene { name = name };
            Core.defer++;
            try { build(); }
            catch (Exception e) { Core.LogException(e); }
            finally { Core.EndDefer(null); }
            foreach (var d in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                try { ((Action<Scene, LoadSceneMode>)d)(active, LoadSceneMode.Single); }
                catch (Exception e) { Core.LogException(e); }
        }

        internal static void Clear() { builders.Clear(); active = new Scene(); pending = null; pendingOp = null; sceneLoaded = null; }
    }
}

// Stand-in for Unity's UnityEngine.SceneManagement: loads take effect at the end of the frame; a host
// registers what a named scene holds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal float loaded;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : Mathf.Min(loaded, 0.9f); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>What each named scene holds: the host's part of loading it, run inside PlayerLoop.Load.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static Scene active;
        static string pending;
        static readonly List<(string name, AsyncOperation op)> loading = new List<(string, AsyncOperation)>();

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            loading.Add((sceneName, op));
            return op;
        }

        internal static void EndOfFrame()
        {
            foreach (var l in loading.ToArray())
            {
                // Progress here is a fixed 0.3 per end of frame, so an operation allowed to
                // activate finishes at its third EndOfFrame; Unity's progress follows the real
                // loading work.
                l.op.loaded += 0.3f;
                if (l.op.loaded >= 0.9f && l.op.allowSceneActivation)
                {
                    loading.Remove(l);
                    pending = l.name;
                    l.op.isDone = true;
                }
            }
            if (pending == null) return;
            string name = pending;
            pending = null;
            PlayerLoop.UnloadScene();
            active = new Scene { name = name };
            scenes.TryGetValue(name, out Action build);
            PlayerLoop.Load(build ?? (() => { }));
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            loading.Clear();
            active = new Scene();
            sceneLoaded = null;
            scenes.Clear();
        }
    }
}

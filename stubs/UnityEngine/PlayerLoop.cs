// Stand-in for the Unity engine's player loop and Time: a host (example, test) advances frames; each frame
// runs Start, FixedUpdate, Update and LateUpdate on the live behaviours, then the pending destroys and scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        static float fixedClock;
        internal static bool makingAsset;
        static int building;

        /// <summary>Makes a scene's objects as the engine loads them: the inspector values are set in
        /// <paramref name="build"/>, and Awake/OnEnable run after it, in creation order.</summary>
        public static void Load(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (GameObject go in objects.ToArray())
                if (go.live)
                    foreach (Component c in go.components.ToArray()) Awaken(c);
        }

        internal static bool awakeDeferred { get { return building > 0; } }

        /// <summary>Makes an object that stands for a prefab asset: outside the scene, it gets no messages until instantiated.</summary>
        public static GameObject NewAsset(string name, params Type[] components)
        {
            makingAsset = true;
            try { return new GameObject(name, components); }
            finally { makingAsset = false; }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToArray(); }

        /// <summary>Advances one frame of <paramref name="dt"/> seconds of real time.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            RunStarts();
            fixedClock += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // The number of fixed steps in one frame has no cap here, unlike Unity, which limits
            // the time it catches up through Time.maximumDeltaTime.
            while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedClock -= Time.fixedDeltaTime;
                // Time.time keeps the frame's value during these steps. In Unity, Time.time read
                // inside FixedUpdate gives the fixed step's time.
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            Broadcast("Update");
            Broadcast("LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            SceneManager.EndOfFrame();
        }

        public static void Frames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Frame(dt);
        }

        /// <summary>Destroys every object and resets the clock, as a fresh start of the player would.</summary>
        public static void Reset()
        {
            // The player is quitting: what a game's OnDisable or OnDestroy makes, or throws, on the way out goes too.
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
                foreach (GameObject go in objects.ToArray())
                {
                    try { DestroyNow(go); } catch (Exception) { }
                    objects.Remove(go);
                }
            objects.Clear();
            destroys.Clear();
            Time.time = Time.unscaledTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            fixedClock = 0f;
            SceneManager.Reset();
            Input.ResetInputAxes();
        }

        static IEnumerable<Behaviour> LiveBehaviours()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.live) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && b.enabled && !b.destroyed) yield return b;
            }
        }

        static void RunStarts()
        {
            List<Behaviour> pending;
            while ((pending = LiveBehaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (Behaviour b in pending)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in LiveBehaviours().ToArray())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, message);
        }

        internal static void Send(Component c, string message)
        {
            if (!(c is MonoBehaviour)) return;
            var m = Messages.Find(c.GetType(), message);
            if (m == null) return;
            // An exception from a message is rethrown with its own stack and stops the rest of the
            // frame here. Unity instead logs it and goes on calling the other scripts.
            try { m.Invoke(c, null); }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.live) Send(b, "OnEnable");
        }

        /// <summary>A subtree became live (Awake where not yet run, then OnEnable) or stopped being live (OnDisable).</summary>
        internal static void ActiveChanged(Transform t, bool nowLive, bool root = true)
        {
            if (!root && !t.gameObject.active) return;
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (nowLive)
                {
                    if (!b.awoken) { if (!awakeDeferred) Awaken(b); }
                    else if (b.enabled) Send(b, "OnEnable");
                }
                else if (b.awoken && b.enabled) Send(b, "OnDisable");
            }
            foreach (Transform child in t.children.ToArray()) ActiveChanged(child, nowLive, false);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c && !(obj is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.live) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            bool wasLive = go.live;
            foreach (Component comp in go.components.ToArray())
                if (comp is Behaviour b && b.awoken)
                {
                    if (wasLive && b.enabled) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
            foreach (Component comp in go.components) comp.destroyed = true;
            go.destroyed = true;
            go.transform.SetParent(null, false);
            objects.Remove(go);
        }

        /// <summary>Destroys the scene's objects that were not kept with DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.inScene && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
        }
    }
}

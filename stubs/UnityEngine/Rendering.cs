// Stand-in for Unity's renderer-side parts (Renderer, SpriteRenderer, Sprite, Texture2D, Material, Font, Light,
// ParticleSystem, Animator, Camera), written from what src/ calls. They keep their values only; nothing is drawn.
// Camera does the orthographic (and plain perspective) maths of the screen, viewport and world spaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // Blank placeholder, as Resources.Load and the inspector give for art that is not there.
        Texture2D() : this(32, 32) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Sprite() { name = "Sprite"; }

        public Sprite(string name) { this.name = name; }
    }

    public class Font : Object
    {
        public Font() { }

        public Font(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { name = "Default-Material"; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var c in source.colors) colors[c.Key] = c.Value;
            foreach (var f in source.floats) floats[f.Key] = f.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;
        [NonSerialized] bool ownsMaterial;

        // As in Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownsMaterial || !sharedMaterial)
                {
                    sharedMaterial = sharedMaterial ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material();
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = value != null;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        [NonSerialized] int state; // 0: as on awake, 1: playing, 2: paused, 3: stopped

        public bool isPlaying { get { return state == 0 ? playOnAwake : state == 1; } }
        public bool isPaused { get { return state == 2; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        public void Play() { state = 1; }

        public void Pause() { state = 2; }

        public void Stop() { state = 3; }
    }

    public class Animator : Behaviour
    {
        // Parameters and played states, readable by a host; animation events are SendMessage calls the host makes.
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly HashSet<string> triggers = new HashSet<string>();
        public readonly List<string> playedStates = new List<string>();
        public float speed = 1f;

        [field: NonSerialized] public string currentState { get; private set; }
        [field: NonSerialized] public int currentLayer { get; private set; }
        [field: NonSerialized] public float currentNormalizedTime { get; private set; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public void SetInteger(string name, int value) { ints[name] = value; }

        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        public void SetTrigger(string name) { triggers.Add(name); }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            currentLayer = layer;
            currentNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            playedStates.Add(stateName);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        float? fixedAspect;

        // The first live, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public float aspect
        {
            get { return fixedAspect ?? (float)Screen.width / Screen.height; }
            set { fixedAspect = value; }
        }

        // Orthographic: the view is orthographicSize high on each side of the camera's position, and as wide as
        // the aspect makes it.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + local.x / (2f * orthographicSize * aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }
}

// Stand-in for Unity's renderer-side parts (Renderer, SpriteRenderer, Sprite, Texture2D, Material, Font, Light,
// ParticleSystem, Animator, Camera), written from what src/ calls. They keep their values only; nothing is drawn.
// Camera does the orthographic maths of the screen, viewport and world spaces.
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

        public Material() { name = "Default-Material"; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var c in source.colors) colors[c.Key] = c.Value;
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material sharedMaterial;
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
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        [field: NonSerialized] public bool isPlaying { get; private set; } = true;

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        // Parameters and the played state, readable by a host; animation events are SendMessage calls the host makes.
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public float speed = 1f;

        [field: NonSerialized] public string currentState { get; private set; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public void SetInteger(string name, int value) { ints[name] = value; }

        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

        public void Play(string stateName) { currentState = stateName; }

        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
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

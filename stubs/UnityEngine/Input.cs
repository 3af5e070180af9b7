// Stand-in for Unity's devices (Input, KeyCode, Screen, Resolution, Cursor), written from what src/ calls.
// A host (example, test) presses keys and mouse buttons, moves the mouse and sets named axes between frames; a key
// pressed between frames counts as "down" during the next frame only (Time.frameCount, advanced by PlayerLoop.Frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19
    }

    public static class Input
    {
        class State { public bool held; public int downFrame = -1; }

        static readonly Dictionary<KeyCode, State> keys = new Dictionary<KeyCode, State>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // Host side: the pointer's position in screen pixels.
        public static Vector3 mousePosition { get; set; }

        // Host side: presses (true) or releases (false) a key; GetKeyDown answers true during the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            if (!keys.TryGetValue(key, out State s)) keys[key] = s = new State();
            if (s.held == down) return;
            s.held = down;
            if (down) s.downFrame = Time.frameCount + 1;
        }

        // Host side: mouse button 0 (left), 1 (right) or 2 (middle), kept as KeyCode.Mouse0..Mouse2.
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        // Host side: the value of a named axis (as set up in Unity's input manager), -1..1.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        // Releases every key and button and zeroes the axes and the mouse position (a host's reset between tests).
        public static void ResetInputAxes()
        {
            keys.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }

        static State Get(KeyCode key) { return keys.TryGetValue(key, out State s) ? s : null; }

        public static bool GetKey(KeyCode key) { State s = Get(key); return s != null && s.held; }

        public static bool GetKeyDown(KeyCode key) { State s = Get(key); return s != null && s.downFrame == Time.frameCount; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen = true;

        // The display's resolution; a host may set another one.
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };

        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;

        // What the last SetCursor asked for.
        public static Texture2D texture;
        public static Vector2 hotspot;
        public static CursorMode cursorMode;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            Cursor.cursorMode = cursorMode;
        }
    }
}

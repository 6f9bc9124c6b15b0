// Stand-in for UnityEngine.Input (legacy input): fed by the host; a pressed key is down for one frame, released the next.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
        private static readonly List<KeyCode> Queued = new List<KeyCode>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool anyKey { get { return Held.Count > 0; } }
        public static bool anyKeyDown { get { return Down.Count > 0; } }
        public static bool mousePresent { get { return true; } }
        public static string inputString { get; private set; } = "";

        // Host hook: the key goes down in the next frame and up in the frame after.
        public static void PressKey(KeyCode key) { Queued.Add(key); }

        // Host hook: sets an axis value ("Horizontal", "Mouse X", ...) until changed.
        public static void SetAxis(string axisName, float value) { Axes[axisName] = value; }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// An axis never set reads 0 here; Unity throws an ArgumentException for an axis not set up
        /// in the project.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return Axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        /// <summary>
        /// Always false here; Unity reports true in the frame a button goes down.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return false; }

        private static KeyCode Parse(string name)
        {
            KeyCode k;
            // Unknown names give None, so GetKey(string) is just false; Unity throws an
            // ArgumentException for them.
            return System.Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
        }

        internal static void NextFrame()
        {
            Up.Clear();
            foreach (KeyCode k in Down) { Held.Remove(k); Up.Add(k); }
            Down.Clear();
            foreach (KeyCode k in Queued) { Down.Add(k); Held.Add(k); }
            Queued.Clear();
        }

        internal static void Clear() { Held.Clear(); Down.Clear(); Up.Clear(); Queued.Clear(); Axes.Clear(); }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
}

// Stand-in for UnityEngine.Application (engine): a desktop player; folders are real; OpenURL only logs.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;
        public static event Action<bool> focusChanged;
        public static event Func<bool> wantsToQuit;

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ShopGame");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static bool isEditor { get { return false; } }
        public static bool isConsolePlatform { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// Always true here, whatever SetFocus was given; Unity reports whether the player window
        /// really has focus.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Always WindowsPlayer in this stub, on any operating system; Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "ShopGame";
        public static string companyName { get; set; } = "";
        public static string unityVersion { get { return "stand-in"; } }
        public static string identifier { get { return productName; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) { Debug.Log("OpenURL (not opened): " + url); }

        public static void Quit() { Quit(0); }

        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null) foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
            EngineHost.QuitRequested = true;
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>(true)) Engine.Call(mb, "OnApplicationQuit", null);
            if (quitting != null) quitting();
        }

        // Host hook: tells the game that the window gained or lost focus.
        public static void SetFocus(bool focus)
        {
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.Call(mb, "OnApplicationFocus", focus);
            if (focusChanged != null) focusChanged(focus);
        }

    }


    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32, GameCoreXboxSeries = 36, GameCoreXboxOne = 37, PS5 = 38
    }

}

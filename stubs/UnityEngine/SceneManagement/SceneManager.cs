// Stand-in for UnityEngine.SceneManagement.SceneManager (engine): scenes are built by the host's registered builders.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return Engine.Scenes.Count; } }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Check(sceneName);
            Engine.AtEndOfFrame(() => Engine.LoadNow(sceneName, mode, null));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Check(sceneName);
            AsyncOperation op = new AsyncOperation();
            Engine.AtNextFrameEnd(() => Engine.LoadNow(sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Always returns an operation, which completes even when nothing is unloaded; Unity
            // returns null for a scene that is not loaded.
            AsyncOperation op = new AsyncOperation();
            SceneData s = scene.Data;
            Engine.AtNextFrameEnd(() => { if (s != null && s.IsLoaded) Engine.UnloadNow(s); op.Complete(); });
            return op;
        }

        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene()); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !scene.Data.IsLoaded) return false;
            if (scene.Data != Engine.Active) Engine.SetActive(scene.Data);
            return true;
        }

        public static Scene GetSceneByName(string name) { return new Scene(Engine.Scenes.FirstOrDefault(s => s.Name == name)); }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.Scenes[index]); }

        private static void Check(string sceneName)
        {
            // An unregistered name throws here; Unity instead logs an error, and its
            // LoadSceneAsync then returns null.
            if (sceneName == null || !Engine.Builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded: no scene of that name is registered (EngineHost.RegisterScene).");
        }

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { if (sceneLoaded != null) sceneLoaded(s, m); }
        internal static void RaiseUnloaded(Scene s) { if (sceneUnloaded != null) sceneUnloaded(s); }
        internal static void RaiseActiveChanged(Scene a, Scene b) { if (activeSceneChanged != null) activeSceneChanged(a, b); }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }
}

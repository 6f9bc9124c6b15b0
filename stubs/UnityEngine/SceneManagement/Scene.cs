// Stand-in for UnityEngine.SceneManagement.Scene (engine): a handle to a loaded scene.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData Data;

        internal Scene(SceneData data) { Data = data; }

        public string name { get { return Data == null ? null : Data.Name; } }
        public bool isLoaded { get { return Data != null && Data.IsLoaded; } }
        public bool IsValid() { return Data != null; }
        public int handle { get { return Data == null ? 0 : Data.Handle; } }
        /// <summary>
        /// Always -1 here; Unity gives the scene's index in the build settings, and -1 only for
        /// scenes outside the build.
        /// </summary>
        public int buildIndex { get { return -1; } }
        /// <summary>
        /// Equals the scene name here, not the asset path that Unity returns.
        /// </summary>
        public string path { get { return name; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            SceneData d = Data;
            return Engine.AllObjects().Where(g => g.transform.parent == null && g.SceneOf == d).ToArray();
        }

        public bool Equals(Scene other) { return Data == other.Data; }
        public override bool Equals(object o) { return o is Scene s && Equals(s); }
        public override int GetHashCode() { return handle; }
        public static bool operator ==(Scene a, Scene b) { return a.Data == b.Data; }
        public static bool operator !=(Scene a, Scene b) { return a.Data != b.Data; }
    }

    // The engine's record of a loaded scene.
    internal sealed class SceneData
    {
        private static int _next;
        internal readonly int Handle = ++_next;
        internal readonly string Name;
        internal bool IsLoaded;
        internal SceneData(string name) { Name = name; }
    }
}

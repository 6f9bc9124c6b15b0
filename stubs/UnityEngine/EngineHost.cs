// Stand-in for the engine's host side: the hooks that the console host and the tests drive the engine with.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Registers the code that builds the scene of that name (scenes are not written as files).
        public static void RegisterScene(string name, Action build) { Engine.Builders[name] = build; }

        // Opt-in: after a scene's builder returns (before Awake), each null [SerializeField] field of a concrete
        // Component type on the new objects gets a new child object named after the field, holding that component
        // (recursively for the components it adds); a type already on the object or above it is used instead.
        public static bool FillMissingReferences { get { return Engine.FillMissingReferences; } set { Engine.FillMissingReferences = value; } }

        // An optional reference that the scene leaves empty on purpose: FillMissingReferences skips that field of that component.
        public static void LeaveEmpty(Component component, string field) { Engine.LeftEmpty.Add((component, field)); }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // The last exception logged (the engine logs the exceptions of messages and coroutines and goes on, as Unity does).
        public static Exception LastException { get; internal set; }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Engine.RunFrame(); }

        public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / Time.fixedDeltaTime - 1e-4)); }

        // Destroys every object and scene, resets time, input and the PlayerPrefs cache (for tests). Scene builders stay registered.
        public static void Reset() { Engine.Reset(); QuitRequested = false; LastException = null; }

        // Runs the [RuntimeInitializeOnLoadMethod] methods of the game's assembly in the order of their load types.
        public static void RunStartupMethods(Assembly game)
        {
            UnitySynchronizationContext.Install();
            RuntimeInitializeLoadType[] order =
            {
                RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad, RuntimeInitializeLoadType.AfterSceneLoad
            };
            var methods = game.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => new { m, a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() })
                .Where(x => x.a != null)
                .OrderBy(x => Array.IndexOf(order, x.a.loadType)).ToList();
            foreach (var x in methods) x.m.Invoke(null, null);
        }
    }
}

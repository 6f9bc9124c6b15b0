using System;
using _scripts._save_system;
using Fusion;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    /// <summary>
    /// What the engine does when the game starts: the start-up methods, the project context from the
    /// global installers, then the first scene. Tests start the game the same way.
    /// </summary>
    public static class Start
    {
        /// <summary>The splash screen, the first scene of the build.</summary>
        public const string FirstScene = "Splash Screen";

        /// <summary>Starts at the first scene, or at the scenes named (the first one single, the others added).</summary>
        public static void Game(params string[] scenes)
        {
            EngineHost.RunStartupMethods(typeof(Persistence).Assembly);
            Scenes.Register();
            ProjectContext.Create(Global.Installers, null, Global.Build);
            if (scenes.Length == 0) scenes = new[] { FirstScene };
            for (int i = 0; i < scenes.Length; i++)
                SceneManager.LoadScene(scenes[i], i == 0 ? LoadSceneMode.Single : LoadSceneMode.Additive);
        }

        /// <summary>Ends a started game: every object, scene, session and the project context (for tests).</summary>
        public static void Stop()
        {
            ProjectContext.Reset();
            NetworkRunner.ResetSessions();
            EngineHost.Reset();
        }
    }
}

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

        public static void Game(string firstScene = FirstScene)
        {
            EngineHost.RunStartupMethods(typeof(Persistence).Assembly);
            Scenes.Register();
            ProjectContext.Create(Global.Installers, null, Global.Build);
            SceneManager.LoadScene(firstScene);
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

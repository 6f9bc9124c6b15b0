using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A test that plays the game as the host runs it: its own data folder, the game started at a
    /// scene, typed commands, and everything ended afterwards. The engine is one per process, so
    /// tests run one at a time.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        protected readonly List<string> Output = new List<string>();

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
            Start.Stop();
        }

        /// <summary>Starts the game at the scenes named (the splash screen by default) and lets it settle.</summary>
        protected void StartAt(params string[] scenes)
        {
            Start.Game(scenes);
            EngineHost.RunSeconds(Commands.SecondsAfterCommand);
        }

        /// <summary>Runs typed commands, one a line, as the host does.</summary>
        protected void Type(params string[] lines)
        {
            foreach (string line in lines) Commands.Run(line, Output.Add);
        }

        /// <summary>
        /// Lets game time pass until the condition holds, at most that many seconds of it: for what the
        /// game's code waits for in real time (its awaits), which a busy machine can make late.
        /// </summary>
        protected void WaitFor(Func<bool> condition, float maxSeconds = 30f)
        {
            for (float waited = 0f; waited < maxSeconds && !condition(); waited += 0.1f)
            {
                System.Threading.Thread.Sleep(5);
                EngineHost.RunSeconds(0.1f);
            }
        }

        /// <summary>Ends this run of the game and starts again with the same data, as a restart does.</summary>
        protected void Restart(params string[] scenes)
        {
            Start.Stop();
            StartAt(scenes);
        }

        protected string Shown() => string.Join("\n", Commands.Show());

        public void Dispose()
        {
            Start.Stop();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}

using System;

namespace Host
{
    /// <summary>
    /// The start of the program: it does the engine's part. It starts the game at the splash screen (or
    /// at the scenes named by the arguments, as the editor can play any scene), then reads commands
    /// from standard input, one a line, until `quit` or the end of the input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Start.Game(args);
            UnityEngine.EngineHost.RunSeconds(Commands.SecondsAfterCommand);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!Commands.Run(line, Console.WriteLine) || UnityEngine.EngineHost.QuitRequested) break;
            }

            return 0;
        }
    }
}

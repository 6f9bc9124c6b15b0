// Stand-in for Produktivkeller.SimpleLogging (outside library): static logging, named after the
// calling file.
using System.IO;
using System.Runtime.CompilerServices;

namespace Produktivkeller.SimpleLogging
{
    public static class SLog
    {
        public static void Debug(string message, [CallerFilePath] string file = "") { ConsoleLog.Write("DEBUG", Name(file), message); }
        public static void Warn(string message, [CallerFilePath] string file = "") { ConsoleLog.Write("WARN", Name(file), message); }
        public static void Error(string message, [CallerFilePath] string file = "") { ConsoleLog.Write("ERROR", Name(file), message); }

        private static string Name(string file)
        {
            return Path.GetFileNameWithoutExtension(file.Replace('\\', '/'));
        }
    }
}

// Stand-in for Produktivkeller.SimpleLogging (outside library): writes "[LEVEL] name: message" to the
// console's error stream; Debug lines only when the env var GAME_LOG_DEBUG is set.
using System;

namespace Produktivkeller.SimpleLogging
{
    public class ConsoleLog : ILog
    {
        private readonly string _name;

        public ConsoleLog(string name)
        {
            _name = name;
        }

        public void Debug(object message) { Write("DEBUG", _name, message); }
        public void Info(object message) { Write("INFO", _name, message); }
        public void Warn(object message) { Write("WARN", _name, message); }
        public void Error(object message) { Write("ERROR", _name, message); }

        public static void Write(string level, string name, object message)
        {
            if (level == "DEBUG" && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_LOG_DEBUG"))) return;
            Console.Error.WriteLine("[" + level + "] " + name + ": " + message);
        }
    }
}

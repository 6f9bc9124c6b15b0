// Stand-in for Produktivkeller.SimpleLogging (outside library): hands out a logger named after a type.
using System;

namespace Produktivkeller.SimpleLogging
{
    public static class LogManager
    {
        public static ILog GetLogger(Type type)
        {
            return new ConsoleLog(type == null ? "?" : type.Name);
        }
    }
}

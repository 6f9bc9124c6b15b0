// Stand-in for the Anzu SDK (in-game ad service): the settings the SDK starts with, held only.
using System;

namespace anzu
{
    [Serializable]
    public class AppSettings
    {
        public string AppIdentifier;
        public AnzuLogLevel LogLevel;
    }
}

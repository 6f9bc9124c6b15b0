// Stand-in for the Anzu SDK (in-game ad service): how much the SDK logs.
namespace anzu
{
    public enum AnzuLogLevel
    {
        Error
    }
}

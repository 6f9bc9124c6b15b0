// Stand-in for the Anzu SDK (in-game ad service): whether the SDK runs.
namespace anzu
{
    public enum SDKState
    {
        NotInitialized,
        Initialized
    }
}

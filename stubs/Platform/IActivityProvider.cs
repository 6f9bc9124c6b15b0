// Stand-in for the console platform layer (outside code): an activity the platform asks the game to start.
namespace Platform
{
    public interface IActivityProvider
    {
        bool HasPendingActivity { get; }
    }
}

// Stand-in for the console platform layer (outside code): the platform's user.
namespace Platform
{
    public interface IUserProvider
    {
        bool AreModsAllowed();
    }
}

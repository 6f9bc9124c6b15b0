// Stand-in for the console platform layer (outside code): no platform instance is registered on this
// desktop, so HasPlatformInstance is false and the code takes its PC path.
namespace Platform
{
    public static class PlatformProvider<T> where T : class
    {
        public static T PlatformInstance { get; private set; }

        public static bool HasPlatformInstance => PlatformInstance != null;
    }
}

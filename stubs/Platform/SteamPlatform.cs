// Stand-in for the console platform layer (outside code): records the Steam app id for the Steam stand-in.
namespace Platform
{
    public static class SteamPlatform
    {
        public static uint SteamAppId { get; private set; }

        public static void SetSteamAppId(uint steamAppId)
        {
            SteamAppId = steamAppId;
        }
    }
}

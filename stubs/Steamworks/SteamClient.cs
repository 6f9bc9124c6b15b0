// Stand-in for Steamworks (Steam client library): Steam is not running here, so the client is never valid.
namespace Steamworks
{
    public static class SteamClient
    {
        public static bool IsValid => false;

        public static string Name => "";
    }
}

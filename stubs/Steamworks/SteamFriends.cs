// Stand-in for Steamworks (Steam client library): rich presence is held in memory without effect.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamFriends
    {
        private static readonly Dictionary<string, string> RichPresence = new Dictionary<string, string>();

        public static bool SetRichPresence(string key, string value)
        {
            RichPresence[key] = value;
            return SteamClient.IsValid;
        }
    }
}

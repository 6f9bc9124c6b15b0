// Stand-in for Steamworks (Steam client library): without a running Steam no leaderboard is found.
using System.Threading.Tasks;
using Steamworks.Data;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static Task<Leaderboard?> FindOrCreateLeaderboardAsync(string name, LeaderboardSort sort, LeaderboardDisplay display)
        {
            return Task.FromResult<Leaderboard?>(null);
        }
    }
}

// Stand-in for Steamworks (Steam client library): a leaderboard (never found, as Steam is not running).
using System.Threading.Tasks;

namespace Steamworks.Data
{
    public struct Leaderboard
    {
        public Task SubmitScoreAsync(int score)
        {
            return Task.CompletedTask;
        }
    }

    public enum LeaderboardSort { Ascending, Descending }

    public enum LeaderboardDisplay { Numeric, TimeSeconds, TimeMilliSeconds }
}

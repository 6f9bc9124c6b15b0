// Stand-in for the console platform layer (outside code): stats and achievements of a platform.
namespace Platform
{
    public interface IAchievementProvider
    {
        void AddStat(string id, float value);
        void SetStat(string id, float value);
        float GetStatFloat(string id);
        void ResetStatsAndAchievements();
        void SetAchievementProgress(string id, float progress, int current, int maximum);
    }
}

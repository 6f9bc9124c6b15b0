using Fusion;

namespace _scripts._by_scene._store._statistics
{
    /// <summary>
    /// The store's figures for today and for all days before (lifetime), each with the ids of
    /// the licenses and extension progressions unlocked. The state authority writes them; a
    /// change fires StatisticsChangedSignal and saves them; on spawn they are read back from the save.
    /// </summary>
    public partial class Statistics
    {
        [Networked, OnChangedRender(nameof(OnStatisticsSnapshotLifetimeChanged))]
        public ref StatisticsSnapshot StatisticsSnapshotLifetime => ref MakeRef<StatisticsSnapshot>();

        [Networked, OnChangedRender(nameof(OnStatisticsSnapshotTodayChanged))]
        public ref StatisticsSnapshot StatisticsSnapshotToday => ref MakeRef<StatisticsSnapshot>();

        [Networked, OnChangedRender(nameof(OnStatisticsSnapshot_UnlockedLicensesLifetimeChanged))]
        public ref StatisticsSnapshot_UnlockedLicenses StatisticsSnapshot_UnlockedLicensesLifetime =>
            ref MakeRef<StatisticsSnapshot_UnlockedLicenses>();

        [Networked, OnChangedRender(nameof(OnStatisticsSnapshot_UnlockedLicensesTodayChanged))]
        public ref StatisticsSnapshot_UnlockedLicenses StatisticsSnapshot_UnlockedLicensesToday =>
            ref MakeRef<StatisticsSnapshot_UnlockedLicenses>();

        [Networked, OnChangedRender(nameof(OnStatisticsSnapshot_UnlockedExtensionProgressionsLifetimeChanged))]
        public ref StatisticsSnapshot_UnlockedExtensionProgressions StatisticsSnapshot_UnlockedExtensionProgressionsLifetime =>
            ref MakeRef<StatisticsSnapshot_UnlockedExtensionProgressions>();

        [Networked, OnChangedRender(nameof(OnStatisticsSnapshot_UnlockedExtensionProgressionsTodayChanged))]
        public ref StatisticsSnapshot_UnlockedExtensionProgressions StatisticsSnapshot_UnlockedExtensionProgressionsToday =>
            ref MakeRef<StatisticsSnapshot_UnlockedExtensionProgressions>();

        /// <summary>
        /// Only the state authority loads the saved figures; other peers receive them through
        /// networking.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotLifetime = _persistence.GetStatisticsSnapshotLifetime();
            StatisticsSnapshotToday = _persistence.GetStatisticsSnapshotToday();
            StatisticsSnapshot_UnlockedLicensesLifetime =
                _persistence.GetStatisticsSnapshot_UnlockedLicensesLifetime();
            StatisticsSnapshot_UnlockedLicensesToday =
                _persistence.GetStatisticsSnapshot_UnlockedLicensesToday();
            StatisticsSnapshot_UnlockedExtensionProgressionsLifetime =
                _persistence.GetStatisticsSnapshot_UnlockedExtensionProgressionLifetime();
            StatisticsSnapshot_UnlockedExtensionProgressionsToday =
                _persistence.GetStatisticsSnapshot_UnlockedExtensionProgressionsToday();
        }
    }
}

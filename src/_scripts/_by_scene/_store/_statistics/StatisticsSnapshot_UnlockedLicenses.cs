/*
 * Networked list of up to 40 unlocked license ids. The + operator merges two lists as b's ids
 * followed by a's unseen ids, skipping duplicates and dropping anything past 40.
 */
using Fusion;

namespace _scripts._by_scene._store._statistics
{
    public struct StatisticsSnapshot_UnlockedLicenses : INetworkStruct
    {
        [Capacity(40)]
        [Networked]
        public NetworkLinkedList<NetworkString<_32>> UnlockedLicenseIds { get; }

        public static StatisticsSnapshot_UnlockedLicenses operator +(
            StatisticsSnapshot_UnlockedLicenses a,
            StatisticsSnapshot_UnlockedLicenses b)
        {
            var result = new StatisticsSnapshot_UnlockedLicenses();
            foreach (var licenseId in b.UnlockedLicenseIds)
            {
                if (result.UnlockedLicenseIds.Contains(licenseId))
                    continue;

                // Once 40 ids are held, later ids are ignored rather than replacing earlier ones.
                if (result.UnlockedLicenseIds.Count < 40)
                    result.UnlockedLicenseIds.Add(licenseId);
            }

            foreach (var licenseId in a.UnlockedLicenseIds)
            {
                if (result.UnlockedLicenseIds.Contains(licenseId))
                    continue;

                if (result.UnlockedLicenseIds.Count < 40)
                    result.UnlockedLicenseIds.Add(licenseId);
            }

            return result;
        }
    }
}

/*
 * Networked list of up to 8 unlocked extension progression ids. Adding two snapshots gives their
 * union without duplicates: b's ids come first, then any of a's ids not yet present, and ids that
 * would exceed 8 are dropped.
 */
using Fusion;

namespace _scripts._by_scene._store._statistics
{
    public struct StatisticsSnapshot_UnlockedExtensionProgressions : INetworkStruct
    {
        [Capacity(8)]
        [Networked]
        public NetworkLinkedList<NetworkString<_32>> UnlockedExtensionProgressionIds { get; }

        public static StatisticsSnapshot_UnlockedExtensionProgressions operator +(
            StatisticsSnapshot_UnlockedExtensionProgressions a,
            StatisticsSnapshot_UnlockedExtensionProgressions b)
        {
            var result = new StatisticsSnapshot_UnlockedExtensionProgressions();
            // Example: a [x, y] and b [y, z] give [y, z, x].
            foreach (var extensionProgressionId in b.UnlockedExtensionProgressionIds)
            {
                if (result.UnlockedExtensionProgressionIds.Contains(extensionProgressionId))
                    continue;

                if (result.UnlockedExtensionProgressionIds.Count < 8)
                    result.UnlockedExtensionProgressionIds.Add(extensionProgressionId);
            }

            foreach (var extensionProgressionId in a.UnlockedExtensionProgressionIds)
            {
                if (result.UnlockedExtensionProgressionIds.Contains(extensionProgressionId))
                    continue;

                // Once 8 ids are held, the remaining ids are skipped rather than replacing earlier
                // ones.
                if (result.UnlockedExtensionProgressionIds.Count < 8)
                    result.UnlockedExtensionProgressionIds.Add(extensionProgressionId);
            }

            return result;
        }
    }
}

/*
 * A balancing asset for click-and-collect orders: tables of hourly order chances by number of
 * players, chances for two or three orders, a cap on parallel orders, and chances for orders with
 * two to six distinct articles. Only GetHourlyProbability computes anything; every other getter
 * returns its stored value. How the chances combine is not decided in this class.
 */
using System.Collections.Generic;
using Bewildered;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Click_and_Collect
{
    public class ClickAndCollectBalancing : ScriptableObject
    {
        // One table a number of players (first entry: one player); each maps a day to the hourly probability of a new order.
        [SerializeField] private List<UDictionary<int, float>> hourlyProbabilityByPlayerCount;
        [SerializeField] private float probabilityForThreeOrders;
        [SerializeField] private float probabilityForTwoOrders;
        [SerializeField] private int maximumParallelOrders;
        /// <summary>
        /// The distinct-article chances cover counts two to six; no chance for a single article is
        /// stored.
        /// </summary>
        [SerializeField] private float probabilityForSixDistinctArticles;
        [SerializeField] private float probabilityForFiveDistinctArticles;
        [SerializeField] private float probabilityForFourDistinctArticles;
        [SerializeField] private float probabilityForThreeDistinctArticles;
        [SerializeField] private float probabilityForTwoDistinctArticles;

        // More players than tables use the last table.
        public UDictionary<int, float> GetHourlyProbability(int playerCount)
        {
            // Example with three tables: playerCount 1 picks index 0, 5 gives 4 and clamps to 2,
            // and 0 or less clamps to 0. The list needs at least one table. The stored dictionary
            // itself is returned, so edits to it change the asset.
            return hourlyProbabilityByPlayerCount[Mathf.Clamp(playerCount - 1, 0, hourlyProbabilityByPlayerCount.Count - 1)];
        }

        public float GetProbabilityForThreeOrders()
        {
            return probabilityForThreeOrders;
        }

        public float GetProbabilityForTwoOrders()
        {
            return probabilityForTwoOrders;
        }

        public int GetMaximumParallelOrders()
        {
            return maximumParallelOrders;
        }

        public float GetProbabilityForSixDistinctArticles()
        {
            return probabilityForSixDistinctArticles;
        }

        public float GetProbabilityForFiveDistinctArticles()
        {
            return probabilityForFiveDistinctArticles;
        }

        public float GetProbabilityForFourDistinctArticles()
        {
            return probabilityForFourDistinctArticles;
        }

        public float GetProbabilityForThreeDistinctArticles()
        {
            return probabilityForThreeDistinctArticles;
        }

        public float GetProbabilityForTwoDistinctArticles()
        {
            return probabilityForTwoDistinctArticles;
        }
    }
}

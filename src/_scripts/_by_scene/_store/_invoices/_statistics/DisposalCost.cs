/*
 * One disposal charge with its day, billed by the garbage invoice whose period covers that day.
 */
using UnityEngine;

namespace _scripts._by_scene._store._invoices._statistics
{
    [System.Serializable]
    public class DisposalCost
    {
        public int Cost;
        public int DayDisposed;

        public DisposalCost(int cost, int dayDisposed)
        {
            Cost = cost;
            DayDisposed = dayDisposed;
        }
    }
}

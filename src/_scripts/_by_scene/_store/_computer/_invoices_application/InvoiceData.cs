/*
 * Packs one invoice into a fixed-size network struct so it can be a networked property and an RPC
 * argument. Field offsets are set by hand. CreatorId takes bytes 0–515, the four ints follow from
 * 516, then the type, the short guid at 536 and the loan data at 556. The rent dictionary sits at
 * 5792, and the total is 5800 bytes, which is the 1450 four-byte words in NetworkStructWeaved.
 * Resizing or adding a field means recomputing the later offsets, the Size and the word count, and
 * InvoiceItem's weaved size too. PopulateRentData and PopulateLoanData fill the type-specific
 * parts from the rent statistics and active loans.
 */
using System.Runtime.InteropServices;
using _scripts._by_scene._store._computer._loan_application;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._time;
using Fusion;
using Produktivkeller.SimpleLogging;
using UnityEngine;

namespace _scripts._by_scene._store._computer._invoices_application
{
    [StructLayout(LayoutKind.Explicit, Size = 5800)]
    [NetworkStructWeaved(1450)]
    public struct InvoiceData : INetworkStruct
    {
        /// <summary>
        /// Holds at most 8 extensions. PopulateRentData checks this limit before adding a key.
        /// </summary>
        [Networked, Capacity(8)] [field: FieldOffset(5792)]
        public NetworkDictionary<NetworkString<_64>, RentInvoiceData> RentInvoiceDataPerExtension { get; }

        [FieldOffset(0)]
        public NetworkString<_128> CreatorId;
        [FieldOffset(516)]
        public int DayOfInvoice;
        [FieldOffset(520)]
        public int DayOfPreviousInvoice; // Required for rent - to determine how many days will be due next
        [FieldOffset(524)]
        public int DayDue;
        [FieldOffset(528)]
        public int AmountDue; // In cents
        [FieldOffset(532)]
        public InvoiceType InvoiceType;
        [FieldOffset(536)]
        public NetworkString<_4> InvoiceGuid;
        [FieldOffset(556)]
        public LoanData LoanData;

        /// <summary>
        /// Copies the daily rent cost and start day of each tracked extension into the dictionary,
        /// keyed by extension name. Existing keys are overwritten. A new key is added only while
        /// fewer than 8 are stored.
        /// </summary>
        public void PopulateRentData()
        {
            var extensionCostTracking = InvoiceStatistics.Instance.GetExtensionCostTracking();
            foreach (var kvp in extensionCostTracking)
            {
                var networkExtensionName = new NetworkString<_64>(kvp.Key);
                if (!RentInvoiceDataPerExtension.ContainsKey(networkExtensionName))
                {
                    if (RentInvoiceDataPerExtension.Count >= 8)
                    {
                        SLog.Warn($"Reached Limits.EXTENSIONS_IN_SCENARIO when adding a new invoice and going through all extensions.");
                        // Returns instead of skipping, so no extensions after the first one over
                        // the limit are added, even if their keys are already stored.
                        return;
                    }
                }

                var rentInvoiceData = new RentInvoiceData
                {
                    DailyRentCost = kvp.Value.DailyRentCost,
                    StartDay = kvp.Value.StartDay
                };
                RentInvoiceDataPerExtension.Set(networkExtensionName, rentInvoiceData);
            }
        }

        public void PopulateLoanData()
        {
            // Looks up the loan by this invoice's guid, so InvoiceGuid must be set before this is
            // called.
            var activeLoanForInvoiceGuid = ActiveLoans.Instance.GetLoanForInvoiceGuid(InvoiceGuid.Value);

            if(activeLoanForInvoiceGuid != null)
            {
                LoanData = activeLoanForInvoiceGuid.GetLoanData();
                return;
            }

            LoanData = new LoanData()
            {
                LoanId = "TEST LOAN",
                RequiredShopLevel = 1,
                InterestRateInPercent = 5,
                AmountInCents = 10000,
                StartDay = Day.Instance.DayValue,
                RemainingPayments = 10
            };
        }
    }
}

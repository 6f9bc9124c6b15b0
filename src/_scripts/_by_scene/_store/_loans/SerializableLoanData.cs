/*
 * Flat serializable copy of LoanData for saving, with one constructor converting from LoanData and
 * ToLoanData converting back, field by field, across the same seven fields.
 */
using System;
using _scripts._by_scene._store._computer._loan_application;

namespace _scripts._by_scene._store._loans
{
    [Serializable]
    public class SerializableLoanData
    {
        public bool loanHasBeenTaken;
        public string loanId;
        public int requiredShopLevel;
        public int interestRateInPercent;
        public int amountInCents;
        public int remainingPayments;
        public int startDay;

        /// <summary>
        /// Leaves every field at its default: false, null or 0.
        /// </summary>
        public SerializableLoanData()
        {
        }

        public SerializableLoanData(LoanData loanData)
        {
            loanHasBeenTaken = loanData.LoanHasBeenTaken;
            // LoanId is saved through ToString, and ToLoanData assigns the saved string straight
            // back to LoanId.
            loanId = loanData.LoanId.ToString();
            requiredShopLevel = loanData.RequiredShopLevel;
            interestRateInPercent = loanData.InterestRateInPercent;
            amountInCents = loanData.AmountInCents;
            remainingPayments = loanData.RemainingPayments;
            startDay = loanData.StartDay;
        }

        /// <summary>
        /// Builds a new LoanData from the seven saved fields, leaving the stored object unchanged.
        /// </summary>
        public LoanData ToLoanData()
        {
            return new LoanData
            {
                LoanHasBeenTaken = loanHasBeenTaken,
                LoanId = loanId,
                RequiredShopLevel = requiredShopLevel,
                InterestRateInPercent = interestRateInPercent,
                AmountInCents = amountInCents,
                RemainingPayments = remainingPayments,
                StartDay = startDay
            };
        }
    }
}

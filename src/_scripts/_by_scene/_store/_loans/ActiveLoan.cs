/*
 * Records one running loan for saving: its terms in serializable form, the day it started, the day
 * the next invoice falls due and the identifier of the latest invoice. Loan data goes in and comes
 * out as LoanData, converted on each call.
 */
using System;
using _scripts._by_scene._store._computer._loan_application;

namespace _scripts._by_scene._store._loans
{
    [Serializable]
    public class ActiveLoan
    {
        public SerializableLoanData serializableLoanData;
        public int startDay;
        public int dayOfNextInvoice;
        public string guidOfMostRecentInvoice;

        public ActiveLoan()
        {
            
        }

        public ActiveLoan(LoanData loanData, int startDay, int dayOfNextInvoice, string guidOfMostRecentInvoice)
        {
            serializableLoanData = new SerializableLoanData(loanData);
            this.startDay = startDay;
            this.dayOfNextInvoice = dayOfNextInvoice;
            this.guidOfMostRecentInvoice = guidOfMostRecentInvoice;
        }

        public LoanData GetLoanData()
        {
            return serializableLoanData.ToLoanData();
        }

        public void UpdateLoanData(LoanData updatedLoanData)
        {
            serializableLoanData = new SerializableLoanData(updatedLoanData);
        }
    }
}

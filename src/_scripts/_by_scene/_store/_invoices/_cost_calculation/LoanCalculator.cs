/*
 * Derives repayment figures for a loan paid in 10 daily instalments from its data and start day.
 */
using _scripts._by_scene._store._computer._loan_application;

namespace _scripts._by_scene._store._invoices._cost_calculation
{
    public class LoanCalculator
    {
        public const int AMOUNT_OF_PAYMENTS = 10;
        public const int DAYS_BETWEEN_PAYMENTS = 1;
        public int TotalAmountWithInterest { get; }
        public int AmountPaid { get; }
        public int AmountLeftToPay { get; }
        public int NextPaymentAmount { get; }
        public int NextDueDay { get; }
        public LoanCalculator(LoanData loanData, int startDay)
        {
            // Integer math: 10000 at 5 percent gives 10500 and instalments of 1050; with 7
            // payments remaining, 3150 is paid, 7350 is left and the next due day is startDay + 4.
            TotalAmountWithInterest = loanData.AmountInCents + loanData.AmountInCents * loanData.InterestRateInPercent / 100;
            AmountPaid = (AMOUNT_OF_PAYMENTS - loanData.RemainingPayments) * (TotalAmountWithInterest / AMOUNT_OF_PAYMENTS);
            AmountLeftToPay = TotalAmountWithInterest - AmountPaid;
            NextPaymentAmount = TotalAmountWithInterest / AMOUNT_OF_PAYMENTS;
            NextDueDay = startDay+1 + (AMOUNT_OF_PAYMENTS - loanData.RemainingPayments);
        }
    }
}

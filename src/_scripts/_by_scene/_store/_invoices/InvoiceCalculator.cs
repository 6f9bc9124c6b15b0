/*
 * Maps invoice types to cost calculators; DailyInvoices uses it to price each new rent invoice
 * from its schedule.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._invoices._cost_calculation;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._store._invoices
{
    public class InvoiceCalculator
    {
        private readonly Dictionary<InvoiceType, ICostCalculator> _calculators;

        public InvoiceCalculator()
        {
            // Only Rent is registered, so every other type falls through to the warning branch.
            _calculators = new Dictionary<InvoiceType, ICostCalculator>
            {
                { InvoiceType.Rent, new RentCostCalculator() }
            };
        }

        public int ComputeAmountDue(InvoiceType type, InvoiceSchedule schedule)
        {
            if (_calculators.TryGetValue(type, out var calculator))
            {
                return calculator.CalculateCost(schedule);
            }
            
            SLog.Warn($"Could not calculate invoice cost for invoice type: {type}!");
            // An unregistered type logs a warning and is priced at 0 instead of throwing.
            return 0;
        }
    }
}

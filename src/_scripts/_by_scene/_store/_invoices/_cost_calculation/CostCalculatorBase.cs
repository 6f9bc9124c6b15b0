/*
 * Shared billing arithmetic for the invoice calculators; each helper bills the period after the
 * previous invoice day up to and including the issue day. A subclass implements CalculateCost and
 * combines a flat per-day base cost with tracked extension or garbage charges read from
 * InvoiceStatistics.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._invoices._statistics;
using _scripts;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using ExtensionCost = _scripts._by_scene._store._invoices._statistics.ExtensionCost;

namespace _scripts._by_scene._store._invoices._cost_calculation
{
    public abstract class CostCalculatorBase : ICostCalculator
    {
        private static readonly bool LogsEnabled = false;

        public abstract int CalculateCost(InvoiceSchedule schedule);

        /// <summary>
        /// Bills each tracked extension for the days it existed in the period, using costSelector
        /// to pick which daily rate applies.
        /// </summary>
        protected int CalculateCostForPeriod(Func<ExtensionCost, int> costSelector, InvoiceSchedule schedule)
        {
            int totalCost = 0;
            foreach (var entry in InvoiceStatistics.Instance.GetExtensionCostTracking())
            {
                var cost = entry.Value;
                // An extension added mid-period is billed from its start day: with previous day 5
                // and issue day 10, a start on day 8 gives 3 days and a start on day 3 gives 5.
                int effectiveStartDay = Math.Max(cost.StartDay, schedule.dayOfPreviousInvoice+1);
                
                if (LogsEnabled)
                {
                    SLog.Debug("Starting cost calculation for each extension. \n" +
                               $"EffectiveStartDay: [{effectiveStartDay}] \n" +
                               $"SchedulePreviousIssueDay: [{schedule.dayOfPreviousInvoice}] \n" +
                               $"CostStartDay: [{cost.StartDay}]");
                }
                // Extensions that start after the issue day add nothing to this invoice.
                if (effectiveStartDay <= schedule.dayOfInvoice)
                {
                    int daysCount = schedule.dayOfInvoice - effectiveStartDay + 1;
                    if (LogsEnabled)
                    {
                        SLog.Warn("Calculating days count and total cost. \n" +
                                  $"EffectiveStartDay: [{effectiveStartDay}] \n" +
                                  $"IssueDay: [{schedule.dayOfInvoice}] \n" +
                                  $"DaysCount: [{daysCount}] \n" +
                                  $"CurrentTotalCost: [{totalCost}] \n" +
                                  $"CostMultiplier: [{costSelector(cost)}]");
                    }
                    totalCost += daysCount * costSelector(cost);
                }
            }
            if (LogsEnabled)
            {
                SLog.Debug("Final calculated total cost for the period. \n" +
                           $"TotalCost: [{totalCost}]");
            }
            
            return totalCost;
        }

        /// <summary>
        /// Excludes dayOfPreviousInvoice and includes dayOfInvoice, so an event on an issue day
        /// counts only in the period that ends on that day.
        /// </summary>
        protected int CalculateGarbageCost(Dictionary<string, List<DisposalCost>> garbageEvents, InvoiceSchedule schedule)
        {
            // Flattens the event lists of all identifiers before filtering, so identifiers play no
            // part in the sum; an empty dictionary gives 0.
            return garbageEvents.Values.SelectMany(list => list).Where(e => e.DayDisposed > schedule.dayOfPreviousInvoice && e.DayDisposed <= schedule.dayOfInvoice).Sum(e => e.Cost);
        }
        
        protected int CalculateBaseCost(int baseCostPerDay, InvoiceSchedule schedule)
        {
            // Counts the same days as the other helpers: previous day 5 and issue day 10 give 5
            // days, so 20 per day bills 100. A previous day of 0 bills every day from 1 to the
            // issue day.
            int daysInterval = schedule.dayOfInvoice - schedule.dayOfPreviousInvoice;
            if (LogsEnabled)
            {
                SLog.Debug("Calculating base cost for the billing period. \n" +
                           $"BaseCostPerDay: [{baseCostPerDay}] \n" +
                           $"IssueDay: [{schedule.dayOfInvoice}] \n" +
                           $"PreviousIssueDay: [{schedule.dayOfPreviousInvoice}] \n" +
                           $"DaysInterval: [{daysInterval}]");
            }
            int invoiceAmount = baseCostPerDay * daysInterval;
            if (LogsEnabled)
            {
                SLog.Debug("Total base cost calculated. \n" +
                           $"TotalBaseCost: [{invoiceAmount}]");
            }
            return invoiceAmount;
        }

    }
}

/*
 * Keeps, per invoice type, the day the next invoice is issued, its due day and the day of the
 * previous invoice, loaded from persistence at construction and written back when a type's
 * schedule changes. ValidateScheduleAndCheckIfAnInvoiceShouldBeCreated first brings a schedule in
 * line with the current day from Day.Instance, then reports whether today is the issue day. After
 * an invoice goes out, UpdateSchedule moves the schedule forward by the type's base interval plus
 * a random delay.
 */
using Produktivkeller.SimpleLogging;
using UnityEngine;
using _scripts._save_system;
using System;
using System.Collections.Generic;
using _scripts._by_scene._store._time;
using _scripts;

namespace _scripts._by_scene._store._invoices
{
    public class InvoiceScheduler
    {
        private readonly Persistence _persistence;
        /// <summary>
        /// While false, LogDebug discards every message.
        /// </summary>
        private static readonly bool LogsEnabled = false;
        private readonly Dictionary<InvoiceType, InvoiceSchedule> _schedules;
        private const int BASE_GARBAGE_INTERVAL = 4; // Garbage every 4 days
        private const int BASE_RENT_INTERVAL = 5; // Rent every 5 days
        private const int BASE_POWER_INTERVAL = 2; // Power every 2 days
        private const int BASE_DELIVERIES_INTERVAL = 1; // Deliveries every day
        private const int MAXIMUM_ADDITIONAL_DELAY = 2; // Maximum additional delay added by Random.Range
        
        /// <summary>
        /// Builds a new InvoiceSchedule from the stored fields, so changing the result leaves the
        /// stored schedule untouched; a type with no entry yields issue day 1, due day 1 and
        /// previous day 0.
        /// </summary>
        public InvoiceSchedule GetSchedule(InvoiceType type)
        {
            if (_schedules.ContainsKey(type))
            {
                return new InvoiceSchedule(_schedules[type].dayOfInvoice, _schedules[type].dueDay, _schedules[type].dayOfPreviousInvoice);
            }
            else
            {
                return new InvoiceSchedule(1, 1, 0);
            }
        }
        
        /// <summary>
        /// Loading runs in the constructor, so persistence must be ready when the scheduler is
        /// created; a null persistence makes construction throw.
        /// </summary>
        public InvoiceScheduler(Persistence persistence)
        {
            this._persistence = persistence;
            _schedules = new Dictionary<InvoiceType, InvoiceSchedule>();
            LoadSchedules();
        }

        private void LoadSchedules()
        {
            if (_persistence == null)
            {
                LogDebug("Persistence is null.");
                throw new Exception("Persistence object is not initialized.");
            }

            // Every defined InvoiceType gets an entry, using the defaults when nothing was saved
            // for it.
            foreach (InvoiceType type in Enum.GetValues(typeof(InvoiceType)))
            {
                var loadedSchedule = _persistence.GetInvoiceSchedule(type);
                if (loadedSchedule == null)
                {
                    LogDebug($"No schedule found for InvoiceType: {type}");
                    loadedSchedule = new InvoiceSchedule(1, 1, 0); // Default values
                }

                LogDebug($"Loaded schedule for InvoiceType: {type}:\n" +
                         $"dayOfInvoice: [{loadedSchedule.dayOfInvoice}]\n"+
                         $"dayOfInvoice: [{loadedSchedule.dayOfInvoice}]\n"+
                         $"dueDay: [{loadedSchedule.dueDay}]\n" +
                         $"dayOfPreviousInvoice: [{loadedSchedule.dayOfPreviousInvoice}]");
                _schedules[type] = loadedSchedule;
            }
        }
        private void SaveSchedule(InvoiceType type)
        {
            _persistence.SetInvoiceSchedule(type, _schedules[type]);
        }
        
        /// <summary>
        /// Validation runs before the comparison and may move a past issue day to today, so a
        /// missed invoice is reported as due now: issue day 4 checked on day 6 becomes 6 and the
        /// method returns true. The check can therefore change and save the schedule.
        /// </summary>
        public bool ValidateScheduleAndCheckIfAnInvoiceShouldBeCreated(InvoiceType invoiceType)
        {
            int currentDay = Day.Instance.DayValue;
            LogDebug("Checking if an invoice should be issued.", $"invoiceType: [{invoiceType}]", $"currentDay: [{currentDay}]");
            var schedule = GetScheduleForType(invoiceType);
            if (TodayIsTheDay(schedule, currentDay))
            {
                return true;
            }
            LogDebug("Today is not the day for the invoice.", $"invoiceType: [{invoiceType}]", $"currentDay: [{currentDay}]", $"scheduledDay: [{schedule.dayOfInvoice}]");
            return false;
        }

        /// <summary>
        /// A missing entry gets a schedule issued today. An issue day in the past moves to today
        /// with due day today plus the base interval, so Rent checked on day 7 gets due day 12.
        /// </summary>
        private void ValidateScheduleForType(InvoiceType invoiceType)
        {
            int currentDay = Day.Instance.DayValue;
            int baseInterval = GetBaseInterval(invoiceType);

            if (!_schedules.ContainsKey(invoiceType))
            {
                LogDebug("No schedule found. Creating new schedule.", $"invoiceType: [{invoiceType}]", $"baseInterval: [{baseInterval}]", $"nextIssueDay: [{currentDay + baseInterval}]");
                _schedules[invoiceType] = new InvoiceSchedule(currentDay, currentDay + baseInterval, 0);
                SaveSchedule(invoiceType);
            }
            else
            {
                var schedule = _schedules[invoiceType];
                if (schedule.dayOfInvoice < currentDay)
                {
                    LogDebug("Schedule is outdated. Adjusting schedule.", $"schedule.dayOfInvoice: [{schedule.dayOfInvoice}]", $"currentDay: [{currentDay}]");
                    schedule.SetDayOfInvoice(currentDay);
                    schedule.SetDueDay(currentDay + baseInterval);
                    SaveSchedule(invoiceType);
                }
                else if (schedule.dueDay < schedule.dayOfPreviousInvoice + GetBaseInterval(invoiceType))
                {
                    // A due day closer to the previous invoice than one base interval is pushed
                    // out: Power with previous day 6 and due day 7 gets due day 8. This branch
                    // saves nothing; the change is written on the next SaveSchedule for this type.
                    LogDebug("Due day is earlier than expected. Adjusting due day.", $"schedule.dueDay: [{schedule.dueDay}]", $"schedule.dayOfPreviousInvoice: [{schedule.dayOfPreviousInvoice}]", $"baseInterval: [{GetBaseInterval(invoiceType)}]", $"adjustedDueDay: [{schedule.dayOfPreviousInvoice + GetBaseInterval(invoiceType)}]");
                    schedule.SetDueDay(schedule.dayOfPreviousInvoice + GetBaseInterval(invoiceType));
                }
                else
                {
                    LogDebug("Schedule found. No adjustment needed.", $"invoiceType: [{invoiceType}]", $"currentDay: [{currentDay}]", $"scheduledDay: [{schedule.dayOfInvoice}]");
                }
            }
        }

        private InvoiceSchedule GetScheduleForType(InvoiceType invoiceType)
        {
            ValidateScheduleForType(invoiceType);
            return _schedules[invoiceType];
        }

        /// <summary>
        /// Only an exact match counts; an earlier issue day has already been moved to today by
        /// validation.
        /// </summary>
        private bool TodayIsTheDay(InvoiceSchedule schedule, int currentDay)
        {
            bool isIssueDay = currentDay == schedule.dayOfInvoice;
            if (!isIssueDay)
            {
                LogDebug("Today is not the issue day.", $"currentDay: [{currentDay}]", $"scheduledDay: [{schedule.dayOfInvoice}]");
            }
            return isIssueDay;
        }

        /// <summary>
        /// Call after issuing an invoice of this type. Example: Power issued on day 6 with a random
        /// delay of 1 gets previous day 6, issue day 9 and due day 11, so the next bill covers days
        /// 7 to 9.
        /// </summary>
        public void UpdateSchedule(InvoiceType type)
        {
            int day = Day.Instance.DayValue;
            int baseInterval = GetBaseInterval(type);
            int dayOfNextInvoice = CalculateDayOfNextInvoice(day, baseInterval);

            // Validating here creates the entry if it is missing, so the setters below always have
            // an object to write to.
            InvoiceSchedule schedule = GetScheduleForType(type);

            LogDebug("Updating schedule for next invoice.", $"invoiceType: [{type}]", $"previousDayOfNextInvoice: [{day}]", $"dayOfNextInvoice: [{dayOfNextInvoice}]", $"dueDayOfNextInvoice: [{dayOfNextInvoice+baseInterval}]");
            schedule.SetDayOfPreviousInvoice(day);
            schedule.SetDayOfInvoice(dayOfNextInvoice);
            schedule.SetDueDay(dayOfNextInvoice + baseInterval);

            _schedules[type] = schedule;
            SaveSchedule(type);
        }

        private int CalculateDayOfNextInvoice(int day, int baseInterval)
        {
            // Random.Range with int bounds excludes the maximum, so the delay is 0, 1 or 2 days;
            // Garbage lands 4 to 6 days out.
            int nextDay = day + baseInterval + UnityEngine.Random.Range(0, MAXIMUM_ADDITIONAL_DELAY + 1);
            LogDebug("Calculated next issue day.", $"currentDay: [{day}]", $"baseInterval: [{baseInterval}]", $"nextDay: [{nextDay}]");
            return nextDay;
        }

        /// <summary>
        /// Static so callers need no scheduler; unlisted types fall back to one day.
        /// </summary>
        public static int GetBaseInterval(InvoiceType type)
        {
            return type switch
            {
                InvoiceType.Rent => BASE_RENT_INTERVAL,
                InvoiceType.Power => BASE_POWER_INTERVAL,
                InvoiceType.Garbage => BASE_GARBAGE_INTERVAL,
                InvoiceType.Deliveries => BASE_DELIVERIES_INTERVAL,
                _ => 1
            };
        }

        /// <summary>
        /// Puts the title and each parameter on its own line in one message.
        /// </summary>
        private void LogDebug(string title, params string[] parameters)
        {
            if (LogsEnabled)
            {
                
                SLog.Debug(
                    title + 
                    "\n" +
                    string.Join("\n", parameters)
                    );
            }
        }
    }
}

/*
 * Runs the store clock shared by all peers. The state authority loads minutes since midnight from
 * persistence and advances them each network tick while the entry sign is open. It stops at 20:00
 * and sets ReachedEndOfDay. Networked properties carry the time, hour, end flag, dialog visibility
 * and day statistics, and their change handlers update the clock text and the end-of-day dialog
 * and fire signals. EndDay captures the statistics and shows the dialog, then advances Day, whose
 * DayChangedSignal comes back here to rewind the clock to 08:00. Closing the dialog triggers
 * overdue invoice charging, then the daily price calculation.
 */
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._end_of_day._end_of_day_screen;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLogging;
using TMPro;
using UnityEngine;
using Zenject;
using DailyStatisticsSnapshot = _scripts._by_scene._store._statistics.StatisticsSnapshot;

namespace _scripts._by_scene._store._time
{
    public class Time : NetworkBehaviourInStore
    {
        /// <summary>
        /// Written only by the state authority, ranges up to 1200 (20:00), and is persisted on
        /// every tick it advances.
        /// </summary>
        [Networked][OnChangedRender(nameof(OnMinutesSinceMidnightChanged))] public float MinutesSinceMidnight { get; set; }
        [Networked][OnChangedRender(nameof(OnEndOfDayScreenIsVisibleChanged))] public NetworkBool EndOfDayScreenIsVisible { get; set; }
        [Networked][OnChangedRender(nameof(OnEndOfDayStatisticsChanged))] public EndOfDayStatistics EndOfDayStatistics { get; private set; }
        /// <summary>
        /// Set once the clock reaches 1200 minutes, either while ticking or when the loaded value
        /// is within one increment of it. It is cleared only when a new day begins.
        /// </summary>
        [Networked][OnChangedRender(nameof(OnReachedEndOfDayChanged))] private NetworkBool ReachedEndOfDay { get; set; }
        /// <summary>
        /// Derived from MinutesSinceMidnight by UpdateHour and kept as its own networked value, so
        /// HourChangedSignal fires when the hour rolls over rather than on every tick.
        /// </summary>
        [Networked][OnChangedRender(nameof(OnHourChanged))] public int Hour { get; set; }
        [SerializeField] private TMP_Text text;

        [Inject] private SignalBus _signalBus;
        [Inject] private EndOfDayDialog _endOfDayDialog;
        [Inject] private Persistence _persistence;
        
        /// <summary>
        /// Time was initially applied from persistence once.
        /// The first DayChangedSignal only marks this, while the following ones reset the time.
        /// </summary>
        private bool _timeOnLoadWasAppliedFromPersistenceOnce;
        
        /// <summary>
        /// Highest positive daily profit this instance has reported; it starts at zero, so only
        /// profits above zero and above the last reported one count.
        /// </summary>
        private int _previousMaximumDailyProfit;

        public static Time Instance { get; private set; }

        public override void Spawned()
        {
            Instance = this;
        }

        protected override void OnInitializeInStore()
        {
            // Only the state authority loads from persistence and listens for day changes; other
            // peers receive the values over the network.
            if (HasStateAuthority)
            {
                MinutesSinceMidnight = _persistence.GetMinutesSinceMidnight();
                
                // A saved time within one 0.05 increment of the cap counts as day end. For
                // example, 1199.96 + 0.05 >= 1200, so a save just short of 1200 still reopens at
                // day end.
                if (MinutesSinceMidnight + 0.05f >= 1200f)
                {
                    ReachedEndOfDay = true;
                }
                
                UpdateHour();
                _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            }
            
            // Each change handler is invoked once directly, so this peer's text, dialog and
            // signals reflect the values present at initialization and not only later changes.
            OnMinutesSinceMidnightChanged();
            OnEndOfDayScreenIsVisibleChanged();
            OnEndOfDayStatisticsChanged();
            OnHourChanged();
            OnReachedEndOfDayChanged();
        }
        
        private void OnHourChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            
            _signalBus.Fire(new HourChangedSignal());
        }

        private void OnReachedEndOfDayChanged()
        {
            if (!Object)
            {
                return;
            }
            
            // EndOfDaySignal waits until the first DayChangedSignal has been seen. That flag is
            // set only on the state authority, the only peer that subscribes OnDayChangedSignal.
            if (ReachedEndOfDay && _timeOnLoadWasAppliedFromPersistenceOnce)
            {
                _signalBus.Fire(new EndOfDaySignal());
            }
        }

        private void UpdateHour()
        {
            // Truncating division: 539.9 minutes gives hour 8, and 540 gives hour 9.
            Hour = (int)(MinutesSinceMidnight / 60.0f);
        }

        public override void FixedUpdateNetwork()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            // The clock stands still before initialization and while the entry sign is missing or
            // closed.
            if (!IsInitialized()
                || !EntrySign.Instance
                || !EntrySign.Instance.IsCurrentlyOpen())
            {
                return;
            }

            // Each tick adds 0.05 minutes, so one in-game hour takes 1200 ticks.
            float increment = 0.05f;
            float minutesIncremented = MinutesSinceMidnight + increment;
            
            // clamp to max value (20:00)
            if (minutesIncremented >= 1200) // 20 * 60 = 1200
            {
                ReachedEndOfDay = true;
                minutesIncremented = 1200;
            }

            MinutesSinceMidnight = minutesIncremented;
            // Saved every tick, so a reload resumes at the same minute.
            _persistence.SetMinutesSinceMidnight(MinutesSinceMidnight);
            UpdateHour();
        }

        private void OnMinutesSinceMidnightChanged()
        {
            text.text = GetTimeAsFormattedString();
        }

        public string GetTimeAsFormattedString()
        {
            if (!Object)
            {
                // Guards the networked read before the object is spawned.
                return null;
            }

            return GetTimeAsFormattedString(MinutesSinceMidnight);
        }

        /// <summary>
        /// Formats as 12-hour time with two-digit fields. For example, 810 minutes gives hours 13
        /// and minutes 30, shown as 01:30PM; 720 gives 12:00PM and 1200 gives 08:00PM. Hour 0 stays
        /// 00, so midnight reads 00:00AM.
        /// </summary>
        public static string GetTimeAsFormattedString(float minutesSinceMidnight)
        {
            int hours = (int) (minutesSinceMidnight / 60.0f);
            // The float is truncated to whole minutes before the remainder, so 810.95 still reads
            // 30 minutes.
            int minutes = (int)minutesSinceMidnight % 60;
            string amPm = "AM";

            if (hours >= 12)
            {
                if (hours > 12)
                {
                    hours -= 12;
                }
                amPm = "PM";
            }
            
            return $"{hours:00}:{minutes:00}{amPm}";
        }

        public bool HasReachedEndOfDay()
        {
            if (!Object)
            {
                return false;
            }

            return ReachedEndOfDay;
        }

        /// <summary>
        /// Only the state authority ends the day; other peers see the result through the networked
        /// statistics and visibility flag.
        /// </summary>
        public void EndDay()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            // Override the transaction statistics, as the end of day dialog requires values not known in simulation.
            DailyStatisticsSnapshot statsSnapshot = Statistics.Instance.GetDailyStatisticsSnapshot();
            // Income plus advertisement earnings, minus article, extension, furniture, invoiced,
            // late-fee and worker costs. For example, 500 + 50 − 200 − 100 worker costs gives 250.
            // License costs are not subtracted.
            int profit = statsSnapshot.Income + statsSnapshot.AdvertisementEarnings
                         - statsSnapshot.ArticleCosts
                         - statsSnapshot.ExtensionCosts
                         - statsSnapshot.FurnitureCosts
                         - statsSnapshot.InvoicedCosts
                         - statsSnapshot.InvoiceLateFees
                         - statsSnapshot.WorkerCosts;
            
            // Assigning the networked struct triggers OnEndOfDayStatisticsChanged, which fills the
            // dialog and tracks profit and days played.
            EndOfDayStatistics = new EndOfDayStatistics
            {
                Day = Day.Instance.DayValue,
                ArticlesNotFound = statsSnapshot.ArticleNotFound,
                ArticlesTooExpensive = statsSnapshot.ArticleTooExpensive,
                Xp = statsSnapshot.Xp,
                ShopLevel = statsSnapshot.ShopLevelUps,
                Income = statsSnapshot.Income,
                AdvertisementEarnings = statsSnapshot.AdvertisementEarnings,
                ArticleCosts = statsSnapshot.ArticleCosts,
                FurnitureCosts = statsSnapshot.FurnitureCosts,
                WorkerCosts = statsSnapshot.WorkerCosts,
                ExtensionCosts = statsSnapshot.ExtensionCosts,
                Customers = statsSnapshot.Customers,
                InvoicedCosts = statsSnapshot.InvoicedCosts,
                InvoiceLateFees = statsSnapshot.InvoiceLateFees,
                Profit = profit
            };
            
            EndOfDayScreenIsVisible = true;

            // The day doesn't change right away.
            // Sometimes the player would only see the old day counter, therefore we wait a bit before incrementing the
            // day
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                // GoToNextDay raises DayValue, and that change makes Day fire DayChangedSignal.
                // OnDayChangedSignal then resets the clock to 08:00 and clears ReachedEndOfDay.
                Day.Instance.GoToNextDay();
                // Daily statistics are cleared only after EndOfDayStatistics has copied them.
                Statistics.Instance.ResetDailyStatistics();
            }, 0.5f)); 
        }

        private void OnEndOfDayScreenIsVisibleChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            
            _endOfDayDialog.UpdateVisibility();
        }

        private void OnDayChangedSignal()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            // Reset the time, because the simulation object is not affected by the persistence / transaction statistics
            // reset.
            // If this is the first call, we still need to wait for the persistence application.
            if (_timeOnLoadWasAppliedFromPersistenceOnce)
            {
                ReachedEndOfDay = false;
                // 480 minutes is 08:00AM; the new day's clock then waits for the entry sign to
                // open.
                MinutesSinceMidnight = 8.0f*60;
                _persistence.SetMinutesSinceMidnight(MinutesSinceMidnight);
            }
            else
            {
                // Keeps the time loaded from persistence instead of overwriting it with 08:00.
                _timeOnLoadWasAppliedFromPersistenceOnce = true;
            }
        }

        public void OnHostClosesEndOfDayScreen()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            // Overdue invoices are checked only after the delay, and prices are recalculated only
            // after those notifications complete, so the steps run one after another.
            EndOfDayScreenIsVisible = false;
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                OverdueInvoices.Instance.CheckAndChargeOverdueInvoicesThenCall(
                    OnOverDueInvoiceNotificationsCompleted);
            }, 3f)); // The amount of seconds the camera needs to pan back.
        }

        private void OnOverDueInvoiceNotificationsCompleted()
        {
            _scripts._by_scene._store._daily_price_changes.DailyPriceChanges.Instance.Calculate();
        }

        private void OnEndOfDayStatisticsChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            
            if (!Object)
            {
                return;
            }

            _endOfDayDialog.Apply(EndOfDayStatistics);
            TrackMaximumDailyProfit();
            // Called with the number of the day that has just ended.
            StatsUpdater.Instance.TrackDaysPlayed(EndOfDayStatistics.Day);
        }

        private void TrackMaximumDailyProfit()
        {
            int profit = EndOfDayStatistics.Profit;
            
            // For example, with profits of 300, then 200, then 400, only 300 and 400 are reported;
            // zero or a loss never is.
            if (profit <= 0 || profit <= _previousMaximumDailyProfit)
            {
                return;
            }
            
            StatsUpdater.Instance.TrackMaximumDailyProfit(profit);
            _previousMaximumDailyProfit = profit;
        }

        public int GetHour()
        {
            if (!Object)
            {
                // Returns 0 before spawn, which callers cannot tell apart from hour 0.
                return default;
            }

            return Hour;
        }

        public float GetMinutesSinceMidnight()
        {
            if (!Object)
            {
                return default;
            }

            return MinutesSinceMidnight;
        }
    }
}

/*
 * Charges a late fee for every daily invoice whose due day has passed, then shows each fee to
 * every player, one notification at a time, before calling back.
 * CheckAndChargeOverdueInvoicesThenCall does the charging and queues notification actions; a
 * coroutine plays them with a fixed pause after each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._invoices
{
    public class OverdueInvoices : MonoBehaviourInStore
    {
        // Singleton Instance
        public static OverdueInvoices Instance { get; private set; }
        
        [Inject] private PlayerManager _playerManager;
        private const bool LOGS_ENABLED = true; // Enable logging
        private const int NOTIFICATION_DURATION = 5; // seconds

        protected override void OnInitializeInStore()
        {
            Instance = this;
        }

        public void CheckAndChargeOverdueInvoicesThenCall(Action onNotificationsComplete)
        {
            List<Invoice> invoices = DailyInvoices.Instance.All();
            List<Action> notificationActions = new List<Action>();

            foreach (Invoice invoice in invoices)
            {
                // Strictly after the due day: an invoice due on day 5 is charged from day 6, and
                // again on each later call while it stays in the list and past due.
                if (Day.Instance.DayValue > invoice.GetSchedule().dueDay)
                {
                    int lateFee = CalculateLateFee(invoice.GetAmountDue());
                    string invoiceGuid = invoice.GetGuid();
                    Money.Instance.SpendMoney(lateFee);
                    Statistics.Instance.TrackInvoiceLateFee(lateFee);

                    foreach (var player in _playerManager.GetAllPlayers())
                    {
                        // Each lambda captures this iteration's player, id and fee.
                        notificationActions.Add(() => player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_InvoiceOverdue(invoiceGuid, lateFee, NOTIFICATION_DURATION));
                    }

                    SLog.Debug($"Charged {Money.Instance.Format(lateFee)} for overdue invoice: {invoiceGuid}");
                }
            }

            StartCoroutine(ExecuteNotificationChain(notificationActions, onNotificationsComplete));
        }

        /// <summary>
        /// Waits the full notification duration after each action, so 2 overdue invoices with 3
        /// players take 30 seconds; with nothing queued the callback runs straight away.
        /// </summary>
        private IEnumerator ExecuteNotificationChain(List<Action> notificationActions, Action onNotificationsComplete)
        {
            foreach (var action in notificationActions)
            {
                action();
                yield return new WaitForSeconds(NOTIFICATION_DURATION);
            }
            
            onNotificationsComplete?.Invoke();
        }

        private int CalculateLateFee(int amountDue)
        {
            // The cast truncates toward zero: an amount of 999 gives a fee of 199.
            return (int)(amountDue * 0.2); // 20% of the amount due 
        }
    }
}

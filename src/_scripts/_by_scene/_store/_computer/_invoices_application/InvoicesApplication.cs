/*
 * Invoices app on the store computer. On the state authority, launching the app or receiving a
 * DailyInvoicesChangedSignal rebuilds the invoice list and clears the detail selection. Signals
 * are gathered so that any number in one frame lead to a single rebuild at the end of that frame.
 */
using System.Collections;
using Fusion;
using Zenject;
using UnityEngine;

namespace _scripts._by_scene._store._computer._invoices_application
{
    [NetworkBehaviourWeaved(0)]
    public class InvoicesApplication : ComputerApplication
    {
        [SerializeField]
        private InvoiceItemDetails invoiceItemDetails;
        [Inject]
        private SignalBus _signalBus;
        
        private bool _isProcessingInvoices;


        protected override void OnInitializeInStore()
        {
            if (!HasStateAuthority) return;
            // Only the state authority subscribes, since only it can spawn the entries.
            _signalBus.Subscribe<DailyInvoicesChangedSignal>(OnDailyInvoicesChanged);
        }

        protected override void OnLaunch()
        {
            if (!HasStateAuthority) return;
            UpdateInvoiceItems();
        }

        private void OnDailyInvoicesChanged()
        {
            // While a rebuild is already scheduled for this frame, more signals are dropped,
            // because that rebuild will read the latest invoices anyway.
            if (!_isProcessingInvoices)
            {
                StartCoroutine(ProcessInvoicesAtEndOfFrame());
            }
        }

        private IEnumerator ProcessInvoicesAtEndOfFrame()
        {
            _isProcessingInvoices = true;
            
            yield return new WaitForEndOfFrame();
            
            UpdateInvoiceItems();
            
            _isProcessingInvoices = false;
        }

        private void UpdateInvoiceItems()
        {
            if (!HasStateAuthority) return;
            GetComponentInChildren<ContainerForInvoiceItems>().Show();
            // The list was just rebuilt, so the old selection is cleared and the panel goes back
            // to its empty state.
            invoiceItemDetails.ResetSelection();
        }
    }
}

/*
 * Keeps the loan list of the computer current. On launch, and on the state-authority peer whenever
 * ActiveLoansUpdatedSignal fires, it rebuilds the child ContainerForLoanItems from all loans in
 * the content provider. It then clears the selection in the details panel.
 */
using _scripts._by_scene._store._loans;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._loan_application
{
    public class LoanApplication : ComputerApplication
    {
        [SerializeField] private LoanItemDetails loanItemDetails;
        
        [Inject] private SignalBus _signalBus;
        
        protected override void OnInitializeInStore()
        {
            // Only the authority subscribes, since only it can rebuild the spawned list.
            if (!HasStateAuthority)
                return;
            _signalBus.Subscribe<ActiveLoansUpdatedSignal>(OnActiveLoansUpdated);
        }

        private void OnActiveLoansUpdated()
        {
            UpdateLoanItems();
        }

        protected override void OnLaunch()
        {
            UpdateLoanItems();
        }

        private void UpdateLoanItems()
        {
            if (!HasStateAuthority)
                return;
            // Without a content provider, the list and the selection are left unchanged.
            if (contentProvider == null)
                return;
            GetComponentInChildren<ContainerForLoanItems>().Show(contentProvider.GetAllLoans());
            loanItemDetails.ResetSelection();
        }
    }
}

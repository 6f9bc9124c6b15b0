/*
 * Builds the networked list of loan entries on the store computer and turns input into selection
 * requests. Show runs only on the state-authority peer. It clears the old entries and spawns one
 * LoanItem per Loan, with the container reference and LoanData already set. It registers each
 * entry with the base container, then asks the shared LoanItemDetails panel to show its last
 * selection again. Previous and next input does not change the selection here. It goes out as RPCs
 * through the local player's PlayerShopRPC, together with this container and the details panel.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._invoices._cost_calculation;
using _scripts._by_scene._store._loans;
using Produktivkeller.SimpleCoroutines;
using JaldaLor.ShopSimulatorModding.Loans;
using UnityEngine;

namespace _scripts._by_scene._store._computer._loan_application
{
    public class ContainerForLoanItems : ContainerForItems
    {
        private const int SelectPreviousAction = 63;
        private const int SelectNextAction = 64;

        [SerializeField] private LoanItemDetails loanItemDetails;

        public void Show(List<Loan> loans)
        {
            // Peers without state authority return at once, since only the authority may spawn;
            // entries are spawned in the order of the given list.
            if (!HasStateAuthority)
                return;
        
            ClearEntries();
            loans.ForEach(SpawnLoanItem);
            // The details refresh is started only after every entry for the new list has been
            // spawned and added.
            StartCoroutine(Coroutines.InvokeAction(() => loanItemDetails.ShowLastSelectedLoanItem(), 0));
        }

        private void SpawnLoanItem(Loan loan)
        {
            // beforeSpawned runs before the object is spawned, so the container and LoanData below
            // are part of its spawn state instead of being changed afterwards.
            var loanItemNetworkObject = Runner.Spawn(itemPrefab, beforeSpawned: (runner, obj) =>
            {
                var loanItem = obj.GetComponent<LoanItem>();
                loanItem.ContainerForLoanItems = this;
                // An active loan's item gets that loan's data (taken flag, start day, remaining payments).
                var activeLoan = ActiveLoans.Instance.GetActiveLoan(loan.GetId());
                // A loan with no active entry starts as not taken, with StartDay 0 and the full
                // payment count from LoanCalculator.
                loanItem.LoanData = activeLoan?.GetLoanData() ?? new LoanData
                {
                    LoanId = loan.GetId(),
                    RequiredShopLevel = loan.requiredShopLevel,
                    InterestRateInPercent = loan.interestRateInPercent,
                    AmountInCents = loan.amountInCents,
                    RemainingPayments = LoanCalculator.AMOUNT_OF_PAYMENTS
                };
            });
        
            AddItem(loanItemNetworkObject.GetComponent<LoanItem>());
        }

        protected override void EvaluateInput()
        {
            if (InputService.GetButtonDown(SelectPreviousAction))
            {
                FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectPrevious(this, loanItemDetails);
            }

            // The two checks are independent, so both RPCs are sent if both buttons go down in the
            // same frame.
            if (InputService.GetButtonDown(SelectNextAction))
            {
                FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectNext(this, loanItemDetails);
            }
        }
    
        public LoanItemDetails GetLoanItemDetails()
        {
            return loanItemDetails;
        }
    }
}

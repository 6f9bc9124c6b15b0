/*
 * Lets a worker run a cash register in place of a player. Static helpers attach the worker to the
 * register's standing position and, on each update, advance the register by one action once the
 * current state's wait has elapsed. Timing values and the previous state live in the caller's
 * fields and are passed by ref, so the caller must keep them between calls. Each action goes
 * through PlayerRegisterRPC's static methods, together with the position of the object acted on.
 */
using System.Linq;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._customer;
using _scripts._by_scene._store._worker;
using _scripts._sub_brand;
using UnityEngine;

namespace _scripts._by_scene._store._cash_register
{
    public abstract class CashRegisterActivityForWorker
    {

        /// <summary>
        /// Start and Stop both act only where the worker has state authority; elsewhere they return
        /// without moving it.
        /// </summary>
        public static void StartForWorker(RegisterActivity registerActivity, WorkerInStore workerInStore)
        {
            if (!workerInStore.HasStateAuthority)
            {
                return;
            }
            workerInStore.FollowPositionAndRotation(registerActivity.playerPositionTransform);
        }

        public static void StopForWorker(RegisterActivity registerActivity, WorkerInStore workerInStore)
        {
            if (!workerInStore.HasStateAuthority)
            {
                return;
            }
            workerInStore.StopFollowPositionAndRotation(registerActivity.playerPositionTransform);
        }

        /// <summary>
        /// Runs only on the register's state authority. Each state waits its own delay since the
        /// last action, scaled by 1.5 for the PetShop sub-brand, and Scan also waits from the
        /// moment the state was entered. Example without PetShop: entering Scan at t=10 with no
        /// recent action gives the first scan just after t=12, then one every 1.5 s after that
        /// (13.5, 15, ...). With PetShop these delays become 3 and 2.25.
        /// </summary>
        public  static void OnUpdate(CashRegisterInStore cashRegisterInStore, WorkerInStore workerInStore, ref float timeOfLastAction, ref float timeOfScanPhaseStarted, ref RegisterState previousRegisterState)
        {
            if (!cashRegisterInStore.HasStateAuthority)
            {
                return;
            }

            RegisterState currentRegisterState = cashRegisterInStore.RegisterState;
            var waitTimeMultiplier = SubBrandProvider.SubBrand == SubBrand.PetShop ? 1.5f : 1f;
            switch (currentRegisterState)
            {
                case RegisterState.Scan:
                {
                    // Entry into Scan is detected against the state from the previous call, which
                    // is why previousRegisterState is written at the end for every state.
                    if (previousRegisterState != RegisterState.Scan)
                    {
                        timeOfScanPhaseStarted = Time.time;
                    }

                    if (Time.time > timeOfScanPhaseStarted + 2f * waitTimeMultiplier && Time.time > timeOfLastAction + 1.5f * waitTimeMultiplier)
                    {
                        timeOfLastAction = Time.time;
                        ScanNextArticle(cashRegisterInStore);
                    }

                    break;
                }
                case RegisterState.TakePayment:
                {
                    if (Time.time > timeOfLastAction + 2f * waitTimeMultiplier)
                    {
                        timeOfLastAction = Time.time;
                        TakePayment(cashRegisterInStore);
                    }

                    break;
                }
                case RegisterState.NeedToPutCardIntoCardReader:
                {
                    if (Time.time > timeOfLastAction + 1f * waitTimeMultiplier)
                    {
                        timeOfLastAction = Time.time;
                        PutCardIntoCardReader(cashRegisterInStore);
                    }

                    break;
                }
                case RegisterState.InsertTotalIntoCardReader:
                {
                    if (Time.time > timeOfLastAction + 2f * waitTimeMultiplier)
                    {
                        timeOfLastAction = Time.time;
                        InsertTotalIntoCardReader(cashRegisterInStore);
                    }

                    break;
                }
                case RegisterState.GiveChange:
                {
                    if (Time.time > timeOfLastAction + 3f * waitTimeMultiplier)
                    {
                        timeOfLastAction = Time.time;
                        GiveChange(cashRegisterInStore);
                    }

                    break;
                }
            }
            previousRegisterState = currentRegisterState;
        }

        private static void ScanNextArticle(CashRegisterInStore cashRegisterInStore)
        {
            // Only the first customer in the register's Customers list is served; when there is
            // none, nothing is scanned.
            var customer = cashRegisterInStore.Customers.FirstOrDefault();
            if (!customer) return;
            var nextArticle = customer.GetNextArticleThatHasNotBeenScanned();
            PlayerRegisterRPC.Scan(nextArticle, cashRegisterInStore);
        }

        private static void TakePayment(CashRegisterInStore cashRegisterInStore)
        {
            var customer = cashRegisterInStore.Customers.FirstOrDefault();
            if (!customer) return;
            // The customer's child PaymentCardOrMoney supplies both the payment type and the
            // position passed to the RPC.
            var paymentCardOrMoney = customer.GetComponentInChildren<PaymentCardOrMoney>();
            PlayerRegisterRPC.TakePaymentCardOrMoney(paymentCardOrMoney.paymentType, cashRegisterInStore, paymentCardOrMoney.transform.position);
        }

        private static void PutCardIntoCardReader(CashRegisterInStore cashRegisterInStore)
        {
            PlayerRegisterRPC.PutCardIntoCardReader(cashRegisterInStore);
        }

        private static void InsertTotalIntoCardReader(CashRegisterInStore cashRegisterInStore)
        {
            // The worker types no digits and presses submit at once, passing the reader's own
            // position.
            var cardReader = cashRegisterInStore.GetComponentInChildren<CardReader>();
            PlayerRegisterRPC.PressSubmitButtonOnCardReader(cashRegisterInStore, cardReader, cardReader.transform.position);
        }

        private static void GiveChange(CashRegisterInStore cashRegisterInStore)
        {
            // Change is submitted from the register's ChangeScreen child in a single step.
            var changeScreen = cashRegisterInStore.GetComponentInChildren<ChangeScreen>();
            PlayerRegisterRPC.SubmitChange(cashRegisterInStore, changeScreen, changeScreen.transform.position);
        }
    }
}

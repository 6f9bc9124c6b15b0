/*
 * Card-reader grid: navigation works only while the register is in the InsertTotalIntoCardReader
 * state and the local player is using the card reader to insert the total. Inputs have no
 * cooldown, so each button press acts at once.
 */
using _scripts._by_scene._store._cash_register;
using UnityEngine;

namespace _scripts._by_scene._store._ui._controller_navigation
{
    public class CashRegisterControllerNavigationGrid : BaseControllerNavigationGrid
    {
        [SerializeField] private CashRegisterInStore cashRegisterInStore;
        [SerializeField] private CardReader cardReader;

        protected override bool CanInteract()
        {
            return cashRegisterInStore.RegisterState == RegisterState.InsertTotalIntoCardReader &&
                   cardReader.IsBeingUsedByLocalPlayer() && cardReader.IsInsertingTotalIntoCardReader();
        }

        protected override bool WaitBetweenInputs()
        {
            return false;
        }
    }
}

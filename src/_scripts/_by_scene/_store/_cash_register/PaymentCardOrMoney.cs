/*
 * Stores the payment type a card or money object stands for, and outlines it only in frames where
 * ActivateOutlineForThisFrame ran before LateUpdate.
 */
using _scripts._by_scene._store._common;
using UnityEngine;

namespace _scripts._by_scene._store._cash_register
{
    public class PaymentCardOrMoney : NetworkBehaviourInStore
    {
        public PaymentType paymentType;

        private bool _outlineActive;

        private void LateUpdate()
        {
            GetComponent<Outline>().enabled = _outlineActive;
            _outlineActive = false;
        }

        public void ActivateOutlineForThisFrame()
        {
            _outlineActive = true;
        }
    }
}

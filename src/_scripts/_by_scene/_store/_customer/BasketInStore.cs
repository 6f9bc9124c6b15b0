/*
 * Spawns the customer's basket model from the content provider's prefab, hands it to the parent
 * CustomerInStore, and shows or hides it to match IsActive. Each change of visibility also tells
 * the inverse kinematics to grip the basket with both hand anchors or to release them.
 */
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._customer._inverse_kinematics;
using Fusion;
using JaldaLor.ShopSimulatorModding.Basket;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._customer
{
    public partial class BasketInStore : NetworkBehaviourInStore
    {
        [SerializeField]
        private CustomerInverseKinematics customerInverseKinematics = null!;

        [SerializeField]
        private Transform rightHandPosition = null!;

        [SerializeField]
        private Transform leftHandPosition = null!;

        [Inject]
        private DiContainer _diContainer;

        private Basket _basket = null!;

        protected override void OnInitializeInStore()
        {
            // Creating the basket through the DiContainer lets its components receive injection;
            // it is parented under this object.
            _basket = _diContainer.InstantiatePrefabForComponent<Basket>(
                contentProvider.GetBasket(),
                transform);
            // A CustomerInStore must exist on this object or on one of its parents.
            GetComponentInParent<CustomerInStore>().SetBasket(_basket);
            // Called once here so that the basket's visibility and the hand pose match the current
            // IsActive value from the start.
            OnIsActiveChanged();
        }

        public Transform GetRightHandTransform()
        {
            return rightHandPosition;
        }

        public Transform GetLeftHandTransform()
        {
            return leftHandPosition;
        }

        private void OnIsActiveChanged()
        {
            _basket.gameObject.SetActive(IsActive);

            if (IsActive)
            {
                customerInverseKinematics.HoldBasket(
                    GetRightHandTransform(),
                    GetLeftHandTransform());
            }
            else
            {
                customerInverseKinematics.StopHoldingBasket(
                    GetRightHandTransform(),
                    GetLeftHandTransform());
            }
        }
    }
}

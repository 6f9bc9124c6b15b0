using _scripts._by_scene._store._cash_register;
using Fusion;
using UnityEngine;

namespace _scripts._by_scene._store._customer
{
    /// <summary>
    /// The customer's state that the state authority writes and every peer reads: which customer
    /// model, where it stands, how it pays and what its scanned articles cost in cents.
    /// </summary>
    public partial class CustomerInStore
    {
        [Networked, OnChangedRender(nameof(OnCustomerIdChanged))]
        public NetworkString<_64> CustomerId { get; set; }

        [Networked]
        public Vector3 Position { get; set; }

        [Networked]
        public Quaternion Rotation { get; set; }

        [Networked, OnChangedRender(nameof(OnPaymentTypeChanged))]
        public PaymentType PaymentType { get; set; }

        [Networked]
        public int TotalForScannedArticlesInShoppingBag { get; set; }
    }
}

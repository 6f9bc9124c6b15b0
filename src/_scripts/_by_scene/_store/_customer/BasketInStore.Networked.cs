using Fusion;

namespace _scripts._by_scene._store._customer
{
    /// <summary>
    /// Whether the customer carries the basket; a change shows or hides it on every peer.
    /// </summary>
    public partial class BasketInStore
    {
        [Networked, OnChangedRender(nameof(OnIsActiveChanged))]
        public bool IsActive { get; set; }
    }
}

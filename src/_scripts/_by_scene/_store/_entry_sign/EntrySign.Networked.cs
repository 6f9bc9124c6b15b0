using Fusion;

namespace _scripts._by_scene._store._entry_sign
{
    /// <summary>
    /// Whether the shop is open; a change updates the sign's text and fires ShopIsOpenChanged.
    /// </summary>
    public partial class EntrySign
    {
        [Networked, OnChangedRender(nameof(OnIsOpenChanged))]
        public bool IsOpen { get; set; }
    }
}

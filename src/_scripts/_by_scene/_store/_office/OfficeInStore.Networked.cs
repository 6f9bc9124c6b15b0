using Fusion;

namespace _scripts._by_scene._store._office
{
    /// <summary>
    /// How many players stand in the office; the state authority counts them.
    /// </summary>
    public partial class OfficeInStore
    {
        [Networked, OnChangedRender(nameof(OnPlayerCountInOfficeChanged))]
        public int PlayerCountInOffice { get; set; }
    }
}

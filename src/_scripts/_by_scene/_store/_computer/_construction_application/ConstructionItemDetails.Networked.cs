using Fusion;

namespace _scripts._by_scene._store._computer._construction_application
{
    /// <summary>
    /// The construction item selected at the computer, the same for every player watching.
    /// </summary>
    public partial class ConstructionItemDetails
    {
        [Networked, OnChangedRender(nameof(OnConstructionItemChanged))]
        public ConstructionItem ConstructionItem { get; set; }
    }
}

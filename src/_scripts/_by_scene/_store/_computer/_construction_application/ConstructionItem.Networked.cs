using _scripts._by_scene._store._progression;
using Fusion;

namespace _scripts._by_scene._store._computer._construction_application
{
    /// <summary>
    /// The extension that this list entry offers and the list that holds it; a change updates the
    /// entry's name or moves it under the list.
    /// </summary>
    public partial class ConstructionItem
    {
        [Networked, OnChangedRender(nameof(OnExtensionProgressionInStoreChanged))]
        public ExtensionProgressionInStore ExtensionProgressionInStore { get; set; }

        [Networked, OnChangedRender(nameof(OnContainerForConstructionItemsChanged))]
        public ContainerForConstructionItems ContainerForConstructionItems { get; set; }
    }
}

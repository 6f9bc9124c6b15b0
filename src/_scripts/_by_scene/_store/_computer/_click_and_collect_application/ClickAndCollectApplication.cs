/*
 * Computer application that lists click-and-collect orders. When it is launched, and on the
 * state-authority peer whenever an orders-changed signal fires, it asks the item container to
 * rebuild its entries. It then clears a detail selection whose item no longer exists. It also
 * passes selection resets caused by despawned items on to the details panel.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._click_and_collect;
using Fusion;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._click_and_collect_application
{
    public class ClickAndCollectApplication : ComputerApplication
    {
        [SerializeField] private ClickAndCollectItemDetails clickAndCollectItemDetails;

        [Inject] private SignalBus _signalBus;

        protected override void OnInitializeInStore()
        {
            // Only the state-authority peer subscribes, because UpdateShopItems does nothing on
            // other peers.
            if (!HasStateAuthority)
            {
                return;
            }
            
            _signalBus.Subscribe<ClickAndCollectOrdersChangedSignal>(OnClickAndCollectOrdersChanged);
        }

        protected override void OnLaunch()
        {
            UpdateShopItems();
        }
        
        private void OnClickAndCollectOrdersChanged()
        {
            UpdateShopItems();
        }

        private void UpdateShopItems()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            GetComponentInChildren<ContainerForClickAndCollectItems>().Show();
            clickAndCollectItemDetails.ResetSelectionIfDoesNotExistAnymore();
        }

        public void ResetSelectionIfThis(ClickAndCollectItem clickAndCollectItem)
        {
            clickAndCollectItemDetails.ResetSelectionIfThis(clickAndCollectItem);
        }
    }
}

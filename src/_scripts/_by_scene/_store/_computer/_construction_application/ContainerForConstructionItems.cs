/*
 * Rebuilds the construction list on the state authority. Show despawns the previous entries, then
 * spawns one ConstructionItem for each extension progression that can be unlocked and is not yet
 * unlocked in persistence; in the demo build the list is limited to the allowed ids. Each spawned
 * entry gets this container and its in-store progression before it spawns, and is recorded for
 * later clearing and navigation. Previous and next keys are forwarded as RPCs through the local
 * player together with the details panel.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._common._demo;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._progression;
using _scripts._demo;
using _scripts._save_system;
using _scripts._tools;
using Fusion;
using Produktivkeller.SimpleInput;
using JaldaLor.ShopSimulatorModding.Progression;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._construction_application
{
    [NetworkBehaviourWeaved(0)]
    public class ContainerForConstructionItems : ContainerForItems
    {
        [SerializeField] private ConstructionItemDetails constructionItemDetails;

        /// <summary>
        /// Consulted so that progressions already unlocked get no entry.
        /// </summary>
        [Inject] Persistence _persistence;

        public void Show()
        {
            if (!HasStateAuthority) return;

            // Clearing first keeps repeated calls from stacking duplicate entries.
            ClearEntries();

            // Without a progression catalog, the list is left empty after the clear.
            if (!ExtensionProgressionInStore.ExtensionProgressions) return;

            List<ExtensionProgression> extensionProgressions = ExtensionProgressionInStore.ExtensionProgressions.GetAll();

            if (Demo.IsDemo)
            {
                // In the demo, only progressions whose id appears in the demo configuration
                // remain.
                extensionProgressions = extensionProgressions.Where(IsAllowedInDemo).ToList();
            }

            extensionProgressions
                .Where(e => e.IsExtensionThatCanBeUnlocked())
                .Where(e => !_persistence.HasUnlocked(e))
                .ToList()
                .ForEach(a =>
                {
                    // The callback sets the container and progression before the object finishes
                    // spawning, so the item's spawn-time code already sees them.
                    NetworkObject instance = Runner.Spawn(itemPrefab, onBeforeSpawned: (_, spawned) =>
                    {
                        spawned.GetComponent<ConstructionItem>().ContainerForConstructionItems = this;
                        spawned.GetComponent<ConstructionItem>().ExtensionProgressionInStore = ExtensionProgressionInStore.ExtensionProgressionInStoreByExtensionProgression[a];
                    });
                    // Recorded so the next Show can despawn it and previous/next can navigate to
                    // it.
                    AddItem(instance.GetComponent<ConstructionItem>());
                });
        }

        private bool IsAllowedInDemo(ExtensionProgression extensionProgression)
        {
            return DemoConfiguration.ExtensionProgressionIds.Contains(extensionProgression.GetId());
        }

        protected override void EvaluateInput()
        {
            // Both actions go through the local player's RPC with the details panel, and they run
            // only when the base OnUpdate gates allow input.
            if (InputService.GetButtonDown(RewiredConsts.Action.SelectPrevious)) FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectPrevious(this, constructionItemDetails);
            if (InputService.GetButtonDown(RewiredConsts.Action.SelectNext)) FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectNext(this, constructionItemDetails);
        }
    }
}

/*
 * Fills a license list with one networked item for each license in a category that has not been
 * unlocked yet. It also turns previous/next button presses into player RPCs. Show does its work
 * only on the state authority, and the spawned items reach other peers through the network.
 * Navigation goes through the local player's PlayerShopRPC and carries this container and the
 * details panel with it.
 */
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._computer._common;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.License;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._licenses_application
{
    public class ContainerForLicenseItems : ContainerForItems
    {
        [SerializeField] private LicenseItemDetails licenseItemDetails;

        [Inject] private Persistence _persistence;

        /// <summary>
        /// Returns without doing anything unless this peer has state authority, so only one peer
        /// spawns the items. Otherwise it clears the current entries and then spawns the new ones.
        /// </summary>
        public void Show(LicenseCategory licenseCategory)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            ClearEntries();

            // The saved unlock state filters out licenses that are already owned. ToList is needed
            // because ForEach is a List method and not a LINQ operator.
            licenseCategory.licenses
                .Where(l => !_persistence.HasUnlocked(l))
                .ToList()
                .ForEach(license =>
                {
                    // Container and license id are set in onBeforeSpawned, so they are already in
                    // place when the item's own spawn callbacks run.
                    var spawnedItem = Runner.Spawn(itemPrefab, onBeforeSpawned: (runner, o) =>
                    {
                        o.GetComponent<LicenseItem>().ContainerForLicenseItems = this;
                        o.GetComponent<LicenseItem>().LicenseId = license.GetId();
                    });
                    AddItem(spawnedItem.GetComponent<LicenseItem>());
                });
        }

        /// <summary>
        /// Each button is checked on its own. If both are pressed in the same frame, both RPCs are
        /// sent, previous first.
        /// </summary>
        protected override void EvaluateInput()
        {
            if (InputService.GetButtonDown(RewiredConsts.Action.SelectPrevious))
            {
                var playerInteraction = FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>();
                playerInteraction.RPC_SelectPrevious(this, licenseItemDetails);
            }

            if (InputService.GetButtonDown(RewiredConsts.Action.SelectNext))
            {
                var playerInteraction = FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>();
                playerInteraction.RPC_SelectNext(this, licenseItemDetails);
            }
        }
    }
}

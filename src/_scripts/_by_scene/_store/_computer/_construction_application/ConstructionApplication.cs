/*
 * Launching the construction application makes the state authority rebuild the list of unlockable
 * constructions through the child ContainerForConstructionItems, then clear the details panel's
 * selection.
 */
using Fusion;
using UnityEngine;

namespace _scripts._by_scene._store._computer._construction_application
{
    public class ConstructionApplication : ComputerApplication
    {
        [SerializeField] private ConstructionItemDetails constructionItemDetails;

        protected override void OnLaunch()
        {
            UpdateShopItems();
        }

        private void UpdateShopItems()
        {
            // Peers without state authority do nothing here.
            if (!HasStateAuthority) return;

            GetComponentInChildren<ContainerForConstructionItems>().Show();
            // Runs after Show, so the details panel starts with no item chosen from the fresh
            // list.
            constructionItemDetails.ResetSelection();
        }
    }
}

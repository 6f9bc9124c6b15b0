/*
 * Carries a player's shelf-compartment actions as Fusion RPCs: setting a price, backing out, and
 * clearing the compartment's article id. Setting a price records a statistic, stores the price
 * under the compartment's article id, and then ends the player's interaction. Backing out only
 * ends the interaction.
 */
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._statistics;
using Fusion;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerShelfRPC : NetworkBehaviour
    {
        /// <summary>
        /// Only the state authority may send these, and it is also the target; InvokeLocal runs the
        /// body on the sender, and in host mode the host counts as the source.
        /// </summary>
        [Rpc(sources: RpcSources.StateAuthority, targets: RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_SetPrice(ShelfCompartmentInStore shelfCompartmentInStore, int priceInCents)
        {
            // The statistic is counted on every call, before the price is stored.
            Statistics.Instance.TrackPriceSet();
            Pricing.Instance.Set(shelfCompartmentInStore.ArticleByteId, priceInCents);
            shelfCompartmentInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
        }

        [Rpc(sources: RpcSources.StateAuthority, targets: RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_Back(ShelfCompartmentInStore shelfCompartmentInStore)
        {
            shelfCompartmentInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
        }
    
        [Rpc(sources: RpcSources.StateAuthority, targets: RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_RemovePriceLabel(ShelfCompartmentInStore shelfCompartmentInStore)
        {
            // Unlike the other two calls, this leaves the player's interaction with the
            // compartment open.
            shelfCompartmentInStore.ArticleByteId = 0;
        }
    }
}

/*
 * Claims an interaction target for a player on the state authority: the input-authority client
 * requests it, and the handler links player and target only when neither is already taken. With
 * InvokeLocal set, a host's own request runs locally.
 */
using Fusion;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerInteractionRPC : NetworkBehaviour
    {
        [Inject] private PlayerManager _playerManager;

        [Rpc(sources: RpcSources.InputAuthority, targets: RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_RequestInteraction(MultiplayerInteractionTarget multiplayerInteractionTarget, RpcInfo rpcInfo = default)
        {
            // SourceIsHostPlayer makes rpcInfo.Source the host's PlayerRef on host calls, so the
            // lookup also works for the host.
            Player player = _playerManager.Get(rpcInfo.Source);

            if (player.MultiplayerInteractionTarget != null)
            {
                Debug.Log($"[SERVER] Can not interact. The player already interacts with [{player.MultiplayerInteractionTarget}].");
                return;
            }
            
            if (multiplayerInteractionTarget.PlayerRef.IsRealPlayer && rpcInfo.Source != multiplayerInteractionTarget.PlayerRef)
            {
                Debug.Log($"[SERVER] Can not interact. The target is used by [{multiplayerInteractionTarget.PlayerRef}].");
                return;
            }
            
            if (multiplayerInteractionTarget.WorkerInStore)
            {
                Debug.Log($"[SERVER] Can not interact. The target is used by worker [{multiplayerInteractionTarget.WorkerInStore}].");
                return;
            }
            
            // Linking both sides makes later requests fail the checks above, because this player
            // is now busy and the target names its user.
            player.MultiplayerInteractionTarget = multiplayerInteractionTarget;
            multiplayerInteractionTarget.PlayerRef = rpcInfo.Source;
        }
    }
}

/*
 * Lets a player's input authority ask the state authority to release an interaction target. The
 * target is only released when no real player holds it or the caller holds it.
 */
using Fusion;
using UnityEngine;

namespace _modules._simple_fusion._scripts._player;

public class PlayerSitRPC : NetworkBehaviour
{
    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_StopSitting(MultiplayerInteractionTarget multiplayerInteractionTarget, RpcInfo rpcInfo = default)
    {
        // rpcInfo.Source is the calling player, so a target held by another real player stays in
        // use and only gets a log line.
        if (multiplayerInteractionTarget.PlayerRef.IsRealPlayer && rpcInfo.Source != multiplayerInteractionTarget.PlayerRef)
        {
            Debug.Log($"[SERVER] Can not exit. The target is used by [{multiplayerInteractionTarget.PlayerRef}].");
            return;
        }

        multiplayerInteractionTarget.EndForPlayer();
    }
}

/*
 * Lets any client ask the state authority to change a computer's state: start an application,
 * close it, or leave the computer. All three RPCs run the same ownership check first. They find
 * the MultiplayerInteractionTarget above the computer and compare its occupying PlayerRef with the
 * caller in rpcInfo.Source. When the computer is occupied by a different real player, the request
 * is logged and dropped. Otherwise the computer's application id is set or cleared, or the
 * interaction target is ended.
 */
using System.Linq;
using Fusion;
using UnityEngine;
using _scripts._by_scene._store._employee;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._computer;
using _scripts._tools;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Raycaster;
using QFSW.QC;
using Produktivkeller.SimpleAudioSolution.Access;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._cash_register;
using Steamworks;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerComputerRPC : NetworkBehaviour
    {
        [Rpc(RpcSources.All, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsServer)]
        public void RPC_StartApplicationOnComputer(Computer computer, ComputerApplicationId computerApplicationId, RpcInfo rpcInfo = default)
        {
            // GetComponentInParent searches the computer's own object first and then its
            // ancestors.
            MultiplayerInteractionTarget multiplayerInteractionTarget = computer.GetComponentInParent<MultiplayerInteractionTarget>();
            // A PlayerRef that is not a real player means nobody occupies the computer, so any
            // caller passes. For example, player 2 calling while player 1 holds the computer is
            // refused, and player 1 calling is accepted.
            if (multiplayerInteractionTarget.PlayerRef.IsRealPlayer && rpcInfo.Source != multiplayerInteractionTarget.PlayerRef)
            {
                Debug.Log($"[SERVER] Can not start application. The computer is used by [{multiplayerInteractionTarget.PlayerRef}].");
                return;
            }
            computer.ComputerApplicationId = computerApplicationId;
        }

        [Rpc(RpcSources.All, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsServer)]
        public void RPC_CloseApplicationOnComputer(Computer computer, RpcInfo rpcInfo = default)
        {
            MultiplayerInteractionTarget multiplayerInteractionTarget = computer.GetComponentInParent<MultiplayerInteractionTarget>();
            if (multiplayerInteractionTarget.PlayerRef.IsRealPlayer && rpcInfo.Source != multiplayerInteractionTarget.PlayerRef)
            {
                Debug.Log($"[SERVER] Can not stop application. The computer is used by [{multiplayerInteractionTarget.PlayerRef}].");
                return;
            }
            // ComputerApplicationId.None is the value used here to mean no application is running.
            computer.ComputerApplicationId = ComputerApplicationId.None;
        }

        [Rpc(RpcSources.All, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsServer)]
        public void RPC_RequestToExitComputer(Computer computer, RpcInfo rpcInfo = default)
        {
            MultiplayerInteractionTarget multiplayerInteractionTarget = computer.GetComponentInParent<MultiplayerInteractionTarget>();
            if (multiplayerInteractionTarget.PlayerRef.IsRealPlayer && rpcInfo.Source != multiplayerInteractionTarget.PlayerRef)
            {
                Debug.Log($"[SERVER] Can not start application. The computer is used by [{multiplayerInteractionTarget.PlayerRef}].");
                return;
            }
            // Leaving the computer goes through the interaction target rather than the computer,
            // and the running application id is left as it is.
            multiplayerInteractionTarget.EndForPlayer();
        }
    }
}

/*
 * Lets any client ask the state authority to flip the store's entry sign between open and closed.
 * The interaction on the sign's activity is always ended first. The toggle happens only while the
 * store Time singleton exists and the day has not reached its end. Time here is the store's own
 * time class, not Unity's.
 */
using System.Linq;
using Fusion;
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
using _scripts._by_scene._store._time;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerEntrySignRPC : NetworkBehaviour
    {
        [Rpc(RpcSources.All, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsServer)]
        public void RPC_TurnEntrySign(TurnEntrySignActivity turnEntrySignActivity)
        {
            MultiplayerInteractionTarget multiplayerInteractionTarget = turnEntrySignActivity.GetComponent<MultiplayerInteractionTarget>();
            // The interaction ends before the checks below, so the player is released even when
            // the sign is not toggled.
            multiplayerInteractionTarget.EndForPlayer();

            // Once the end of the day is reached, the sign keeps whatever state it had.
            if (!Time.Instance || Time.Instance.HasReachedEndOfDay()) return;
            EntrySign.Instance.IsOpen = !EntrySign.Instance.IsOpen;
        }
    }
}

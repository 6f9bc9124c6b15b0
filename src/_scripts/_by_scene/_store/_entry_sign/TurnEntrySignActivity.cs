/*
 * Interaction activity for turning the entry sign. When a player starts it on their own machine,
 * it sends the turn request through that player's PlayerEntrySignRPC and plays a local sound.
 * Stopping does nothing.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._time;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Zenject;

namespace _scripts._by_scene._store._entry_sign
{
    public class TurnEntrySignActivity : NetworkBehaviourInStore, IMultiplayerActivity
    {
        [Inject] private PlayerManager _playerManager;
        
        public void StartForPlayer(PlayerRef playerRef)
        {
            var player = _playerManager.Get(playerRef);

            // Only the machine that controls this player sends the RPC and plays the sound, so one
            // interaction produces one request.
            if (!player.HasInputAuthority)
            {
                return;
            }

            player.GetComponent<PlayerEntrySignRPC>().RPC_TurnEntrySign(this);

            // The RPC is sent either way; only the sound differs. The locked sound plays when no
            // Time instance exists or the end of day has been reached.
            if (!Time.Instance || Time.Instance.HasReachedEndOfDay())
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Entry Sign/Locked", true);
            }
            else
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Entry Sign/Turn", true);
            }
        }

        public void StopForPlayer(PlayerRef playerRef)
        {
        }
    }
}

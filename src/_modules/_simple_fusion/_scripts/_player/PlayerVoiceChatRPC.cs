/*
 * Relays a player's proximity voice chat flags (transmitting, muted and announcing) from its input
 * authority to the state authority. The state authority writes them onto the
 * PlayerProximityVoiceChat component on the same GameObject. Each flag has its own RPC, so a
 * caller sends only the value that changed.
 */
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using Fusion;

namespace _modules._simple_fusion._scripts._player;

public class PlayerVoiceChatRPC : NetworkBehaviour
{
    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_ChangeIsCurrentlyTransmitting(NetworkBool isCurrentlyTransmitting)
    {
        // The component is looked up on every call, and a missing component throws when its
        // property is set.
        GetComponent<PlayerProximityVoiceChat>().IsCurrentlyTransmitting = isCurrentlyTransmitting;
    }

    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_ChangeIsMuted(NetworkBool isMuted)
    {
        GetComponent<PlayerProximityVoiceChat>().IsMuted = isMuted;
    }

    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_StartMakingAnnouncement()
    {
        // Announcing uses a start and stop pair instead of a bool argument, so only
        // RPC_StopMakingAnnouncement clears this flag.
        GetComponent<PlayerProximityVoiceChat>().IsMakingAnnouncement = true;
    }

    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_StopMakingAnnouncement()
    {
        GetComponent<PlayerProximityVoiceChat>().IsMakingAnnouncement = false;
    }
}

/*
 * Lets a player ask the state authority to send it back to its spawn point through PlayerMovement.
 */
using Fusion;
using Produktivkeller.SimpleLogging;

namespace _modules._simple_fusion._scripts._player;

public class PlayerTeleportRPC : NetworkBehaviour
{
    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_Teleport()
    {
        SLog.Debug($"Teleporting player [{gameObject.name}] back to spawn point.");
        // The GameObject needs a PlayerMovement component.
        GetComponent<PlayerMovement>().Teleport();
    }
}

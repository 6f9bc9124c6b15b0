/*
 * Forwards a player's store name and accent colour edits from its input authority to the state
 * authority, which applies them to the shared BrandInStore instance.
 */
using _scripts._by_scene._store._brand;
using Fusion;
using UnityEngine;

namespace _modules._simple_fusion._scripts._player;

public class PlayerStoreNameRPC : NetworkBehaviour
{
    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_ChangeStoreName(string storeName)
    {
        // Because of InvokeLocal, a calling client also applies the change to its own
        // BrandInStore.
        BrandInStore.Instance.UpdateShopNameAtDesk(storeName);
    }

    [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_ChangeAccentColor(Color color)
    {
        BrandInStore.Instance.UpdateColorAtDesk(color);
    }
}

/*
 * Plays a one-shot sound for the owning player when the state authority requests it. If the
 * position has a NaN or infinite component, it falls back to a non-positional 2D sound.
 */
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using UnityEngine;

namespace _modules._simple_fusion._scripts._player;

public class PlayerSoundRPC : NetworkBehaviour
{
    [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
    public void RPC_Play3DSound(string soundKey, Vector3 position)
    {
        // For example, position (0, NaN, 5) fails IsValidVector, so the sound plays in 2D instead
        // of at a point.
        if (IsValidVector(position))
        {
            SoundAccess.GetInstance().PlayOneShot(soundKey, position: position);
        }
        else
        {
            SoundAccess.GetInstance().PlayOneShot2D(soundKey);
        }
    }

    private bool IsValidVector(Vector3 vec)
    {
        return
            !float.IsNaN(vec.x) && !float.IsNaN(vec.y) && !float.IsNaN(vec.z) &&
            !float.IsInfinity(vec.x) && !float.IsInfinity(vec.y) && !float.IsInfinity(vec.z);
    }
}

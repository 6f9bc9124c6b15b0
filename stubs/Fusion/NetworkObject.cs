// Stand-in for Photon Fusion (outside library): the networked identity of a GameObject. All peers of
// a session share one copy of each object in this process, so state authority is always here; the
// process is the session host's machine, so input authority is had where the host's local player is the
// object's InputAuthority (a client's objects still belong to the client's runner, its RPCs' sender).
using UnityEngine;

namespace Fusion
{
    public class NetworkObject : MonoBehaviour
    {
        public NetworkRunner Runner { get; internal set; }
        public PlayerRef InputAuthority { get; internal set; }

        internal NetworkBehaviour[] Behaviours = new NetworkBehaviour[0];
        internal bool IsSceneObject;
        internal bool Despawned;

        public bool IsValid => Runner != null && Runner.IsRunning && !Despawned;
        public bool HasStateAuthority => IsValid;
        public bool HasInputAuthority => IsValid && InputAuthority.IsRealPlayer && Runner.SessionInfo.Host.LocalPlayer == InputAuthority;

        // Destroyed while spawned (its scene unloaded, or the game ended): it is despawned first, as the runner does.
        private void OnDestroy()
        {
            if (!Despawned && !ReferenceEquals(Runner, null)) Runner.DespawnDestroyed(this);
        }
    }
}

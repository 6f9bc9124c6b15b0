// Stand-in for Photon Fusion (outside library): the networked identity of a GameObject. All peers of
// a session share one copy of each object in this process, so state authority is always here; input
// authority belongs to the runner whose local player is the object's InputAuthority.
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
        public bool HasInputAuthority => IsValid && InputAuthority.IsRealPlayer && Runner.LocalPlayer == InputAuthority;

        // Destroyed while spawned (its scene unloaded, or the game ended): it is despawned first, as the runner does.
        private void OnDestroy()
        {
            if (!Despawned && !ReferenceEquals(Runner, null)) Runner.DespawnDestroyed(this);
        }
    }
}

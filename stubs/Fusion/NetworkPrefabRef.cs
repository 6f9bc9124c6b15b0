// Stand-in for Photon Fusion (outside library): a reference to a prefab that the runner can spawn.
// Here it holds the prefab object itself (set by the host's scene code).
using UnityEngine;

namespace Fusion
{
    public struct NetworkPrefabRef
    {
        public GameObject Prefab;

        public NetworkPrefabRef(GameObject prefab)
        {
            Prefab = prefab;
        }

        public bool IsValid => Prefab != null;

        public static implicit operator NetworkPrefabRef(GameObject prefab) => new NetworkPrefabRef(prefab);
        public static implicit operator NetworkPrefabRef(NetworkObject prefab) =>
            new NetworkPrefabRef(prefab != null ? prefab.gameObject : null);
    }
}

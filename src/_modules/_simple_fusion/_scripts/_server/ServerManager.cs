/*
 * Holds the registered Server and spawns the server prefab through the Fusion runner when none is
 * registered yet; the spawned Server calls Register from its Spawned callback.
 */
using Fusion;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._server
{
    public class ServerManager : MonoBehaviour
    {
        public Server Server { get; private set; }

        [SerializeField] private NetworkPrefabRef serverPrefab;

        [Inject] private _core.FusionCore _fusionCore;

        public void SpawnServer()
        {
            if (Server) return;

            _fusionCore.NetworkRunner.Spawn(serverPrefab, Vector3.zero, Quaternion.identity);
        }

        public void Register(Server server)
        {
            Server = server;
        }
    }
}

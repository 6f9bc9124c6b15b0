/*
 * Networked server object that, once spawned, injects its own dependencies, registers with
 * ServerManager, moves under it in the hierarchy and fires ServerJoinedSignal. Injection must come
 * first because the other steps use the injected fields.
 */
using _modules._simple_fusion._scripts._dependency_injection;
using _modules._simple_fusion._scripts._server._signal;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._server
{
    public class Server : NetworkBehaviour
    {
        [Networked] [SerializeField] public int PlayerCount { get; set; }

        [Inject] private ServerManager _serverManager;
        [Inject] private SignalBus _signalBus;

        public override void Spawned()
        {
            SingletonMonoBehaviour<FusionInjector>.Instance.Inject(gameObject);
            _serverManager.Register(this);
            transform.SetParent(_serverManager.transform);
            _signalBus.Fire(new ServerJoinedSignal { Server = this });
        }
    }
}

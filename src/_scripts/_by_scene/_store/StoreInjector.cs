/*
 * Scene singleton that hands out its Zenject container and SignalBus, so objects created outside
 * injection can have their [Inject] fields filled through Inject and can reach the signal bus.
 */
using _scripts._by_scene._common;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store
{
    public class StoreInjector : SingletonMonoBehaviour<StoreInjector>
    {
        [Inject] private DiContainer _diContainer;
        [Inject] private SignalBus _signalBus;

        protected override bool ShouldDestroyOnLoad()
        {
            return true;
        }

        public void Inject(GameObject g)
        {
            _diContainer.InjectGameObject(g);
        }

        public SignalBus GetSignalBus()
        {
            return _signalBus;
        }
    }
}

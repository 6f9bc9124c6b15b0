/*
 * Base for store-scene scripts that have to wait for injected content before doing anything. Each
 * frame it tries to get its content provider injected through the store injector. Once that
 * provider reports itself initialized, it calls OnInitializeInStore once and from then on hands
 * every frame to OnUpdate.
 */
using _scripts._by_scene._store._article;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._common
{
    public abstract class MonoBehaviourInStore : MonoBehaviour
    {
        [Inject] protected ContentProvider contentProvider;
        
        private bool _spawned;
        private bool _isInitializedInStore;
        
        private void Update()
        {
            if (_isInitializedInStore)
            {
                OnUpdate();
                return;
            }

            if (!StoreInjector.Instance)
            {
                return;
            }
            
            // Injection is tried only while the provider is still missing, so it repeats each
            // frame until the injector can supply one.
            if (!contentProvider)
            {
                StoreInjector.Instance.Inject(gameObject);
            }
            
            if (contentProvider && contentProvider.IsInitialized())
            {
                _isInitializedInStore = true;
                OnInitializeInStore();
            }
        }

        protected virtual void OnUpdate()
        {
        }

        protected bool IsInitialized()
        {
            return _isInitializedInStore;
        }

        protected virtual void OnInitializeInStore()
        {
        }
    }
}

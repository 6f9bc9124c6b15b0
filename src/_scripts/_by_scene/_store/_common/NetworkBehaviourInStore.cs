/*
 * Networked counterpart of the store base behaviour. Each frame it asks the store injector to fill
 * its optional fields until the content provider exists and reports itself initialized, and then
 * it calls OnInitializeInStore once. After that, OnUpdate runs only on frames where the object has
 * a network Object and the Fusion core reports itself initialized.
 */
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._localization;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._common
{
    public abstract class NetworkBehaviourInStore : NetworkBehaviour
    {
        /// <summary>
        /// These fields are optional injections, so they stay null when no binding exists instead
        /// of making injection fail.
        /// </summary>
        [InjectOptional] protected ContentProvider contentProvider;
        [InjectOptional] protected ContentLocalization contentLocalization;
        [InjectOptional] protected FusionCore fusionCore;
        
        private bool _spawned;
        private bool _isInitializedInStore;
        
        private void Update()
        {
            if (_isInitializedInStore)
            {
                // Until the network object exists and Fusion reports ready, the per-frame work is
                // skipped so it never runs on unspawned state; fusionCore must be injected by this
                // point.
                if (Object && fusionCore.IsInitialized)
                {
                    OnUpdate();
                }
                return;
            }

            if (!StoreInjector.Instance)
            {
                return;
            }
            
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

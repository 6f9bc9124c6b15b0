/*
 * Base class for store select widgets that holds back their setup until store content is ready.
 * While contentProvider is missing, each Update asks the StoreInjector singleton to inject this
 * object. Once the content reports initialized, OnInitializeInStore runs exactly once. After that,
 * every Update is passed to OnUpdate.
 */
using _scripts._by_scene._store._article;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Select;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._common;

public abstract class SingleSelectInStore : SingleSelect
{
    [Inject]
    protected ContentProvider contentProvider;
    
    private bool _spawned;
    private bool _isInitializedInStore;

    private void Update()
    {
        if (_isInitializedInStore)
        {
            OnUpdate();
            
            // After initialization, later frames skip all readiness checks.
            return;
        }

        if (!SingletonMonoBehaviour<StoreInjector>.Instance)
        {
            return;
        }

        if (!contentProvider)
        {
            SingletonMonoBehaviour<StoreInjector>.Instance.Inject(gameObject);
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

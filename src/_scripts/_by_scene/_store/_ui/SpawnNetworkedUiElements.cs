/*
 * On start, the server spawns each listed prefab through the Fusion NetworkRunner; clients, and a
 * missing or uninitialized FusionCore, skip this. Spawned elements carrying SetParentToSpawn then
 * parent themselves under this object.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._ui
{
    public class SpawnNetworkedUiElements : SimpleUiElement
    {
        [SerializeField] private List<GameObject> prefabs;
        [Inject] private FusionCore _fusionCore;

        protected override void OnStart()
        {
            if (_fusionCore == null || !_fusionCore.IsInitialized || !_fusionCore.IsServer)
            {
                return;
            }

            prefabs.ForEach(p => { _fusionCore.NetworkRunner.Spawn(p); });
        }
    }
}

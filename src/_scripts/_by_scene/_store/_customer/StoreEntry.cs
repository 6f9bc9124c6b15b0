/*
 * Networked marker whose Spawned stores the latest instance in a static Instance, which customer
 * movement uses as its store-entry target.
 */
using _scripts._by_scene._store._common;
using Fusion;
using Fusion.Addons.SimpleKCC;
using UnityEngine;

namespace _scripts._by_scene._store._customer
{
    public class StoreEntry : NetworkBehaviourInStore
    {
        public static StoreEntry Instance { get; private set; }
        
        public override void Spawned()
        {
            Instance = this;
        }
    }
}

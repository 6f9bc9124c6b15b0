/*
 * Network behaviour for customers in the store that declares no members or logic of its own.
 */
using _scripts._by_scene._store._common;
using Fusion;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLogging;
using UnityEngine;

namespace _scripts._by_scene._store._customer
{
    public class CustomerVisuals : NetworkBehaviourInStore
    {
        
    }
}

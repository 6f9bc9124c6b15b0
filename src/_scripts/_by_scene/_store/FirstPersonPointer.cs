/*
 * An empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace _scripts._by_scene._store
{
    public class FirstPersonPointer: MonoBehaviour
    {
        
    }
}

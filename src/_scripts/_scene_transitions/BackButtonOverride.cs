/*
 * Abstract hook: when present beside BackButton, ExecuteBehaviour replaces its scene swap.
 */
using UnityEngine;

namespace _scripts._scene_transitions
{
    public abstract class BackButtonOverride : MonoBehaviour
    {
        public abstract void ExecuteBehaviour();
    }
}

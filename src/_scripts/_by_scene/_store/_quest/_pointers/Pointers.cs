/*
 * Keeps one pointer for each PointerContext. The pointer is made from the prefab through the
 * Zenject container the first time it is needed, then reused. StartPointing recolours, rescales,
 * activates and aims that pointer. StopPointing hides and deactivates it but keeps the instance
 * for the next start.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._quest._pointers._pointer;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._quest._pointers
{
    public class Pointers : MonoBehaviourInStore
    {
        [SerializeField] private GameObject pointerPrefab;

        [Inject] private DiContainer _diContainer;
        
        /// <summary>
        /// Instances are parented to this object and never removed from the dictionary, so later
        /// starts for the same context reuse the same pointer.
        /// </summary>
        private readonly Dictionary<PointerContext, Pointer> _pointers = new();

        public void StartPointing(PointerContext pointerContext, Transform target, float initialScale = 1f, Color defaultColor = default)
        {
            if (!_pointers.ContainsKey(pointerContext))
            {
                Pointer pointingInstance = _diContainer.InstantiatePrefabForComponent<Pointer>(pointerPrefab, transform);
                _pointers[pointerContext] = pointingInstance;
            }
            
            Pointer pointer = _pointers[pointerContext];
            // Pointer.SetColors ignores a default colour, so calls without a colour keep the
            // pointer's current colours.
            pointer.SetColors(defaultColor);
            pointer.SetInitialScale(initialScale);
            
            pointer.gameObject.SetActive(true);
            // Only ShelfCompartment gets the non-quest look, with the rectangle shown while in
            // sight. Every other context, ShelfCompartmentQuest included, gets the exclamation
            // mark.
            pointer.StartPointing(target, pointerContext != PointerContext.ShelfCompartment);
        }

        public void StopPointing(PointerContext pointerContext)
        {
            // Contexts that were never started are ignored.
            if (_pointers.ContainsKey(pointerContext))
            {
                _pointers[pointerContext].StopPointing();
                _pointers[pointerContext].gameObject.SetActive(false);
            }
        }
    }
}

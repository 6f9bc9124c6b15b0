/*
 * Base class for a computer application's list of networked items. Subclasses spawn entries and
 * record them with AddItem, ClearEntries despawns them on the state authority, and the
 * previous/next lookups walk that recorded list, wrapping at both ends. Count, index and bulk
 * deselection instead read the IItem components currently under this object in the hierarchy. Each
 * OnUpdate first runs the subclass hook, then calls EvaluateInput only while this container's
 * application is the one open on the computer and the local keyboard-and-mouse player is the one
 * interacting.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using Produktivkeller.SimpleInput;
using _scripts._by_scene._store._common;
using _scripts._save_system;
using _scripts._tools;
using Fusion;
using ModestTree;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._common
{
    [NetworkBehaviourWeaved(0)]
    public abstract class ContainerForItems : NetworkBehaviourInStore
    {
        /// <summary>
        /// Compared with the computer's current application id in OnUpdate; input is evaluated only
        /// when the two match.
        /// </summary>
        [SerializeField] protected ComputerApplicationId computerApplicationId;
        /// <summary>
        /// Prefab that subclasses spawn once for each entry.
        /// </summary>
        [SerializeField] protected GameObject itemPrefab;
        /// <summary>
        /// Its PlayerRef must equal the local player for input to be read, so only the interacting
        /// player drives the list.
        /// </summary>
        [SerializeField] protected MultiplayerInteractionTarget multiplayerInteractionTarget;
        [SerializeField] protected Computer computer;
        [Inject] protected InputService InputService;
        [Inject] protected FusionCore FusionCore;
        [Inject] InteractionBlocker _interactionBlocker;

        /// <summary>
        /// Entries in spawn order as recorded by AddItem. The list is created lazily by
        /// ClearEntries, so AddItem expects a ClearEntries call to have run first.
        /// </summary>
        private List<IItem> _items;

        protected void AddItem(IItem item)
        {
            _items.Add(item);
        }

        protected void ClearEntries()
        {
            // Only the state authority spawns and despawns entries; other peers return without
            // touching the list.
            if (!HasStateAuthority) return;
            if (_items == null) _items = new List<IItem>();

            // Items whose network object is already gone are skipped rather than despawned, but
            // they are still dropped from the list below.
            foreach (IItem item in _items.Where(item => item.Object))
            {
                Runner.Despawn(item.Object);
            }

            _items.Clear();
        }

        /// <summary>
        /// Despawns and forgets only the given items; entries not in the argument stay spawned and
        /// listed.
        /// </summary>
        protected void ClearEntries(List<IItem> items)
        {
            if (!HasStateAuthority) return;
            if (_items == null) _items = new List<IItem>();

            foreach (IItem item in _items.Where(item => item.Object))
            {
                // An entry is despawned only if it is both recorded here and requested.
                if (items.Contains(item)) Runner.Despawn(item.Object);
            }

            // Removal runs over the argument, so requested items that were never recorded are
            // simply not found by Remove.
            foreach (IItem item in items)
            {
                _items.Remove(item);
            }
        }

        public T GetFirstElement<T>() where T : IItem
        {
            // Returns default for a missing or empty list, otherwise the first recorded entry cast
            // to T.
            return _items is not { Count: > 0 } ? default : (T)_items[0];
        }

        public T GetPreviousElement<T>(IItem item) where T : IItem
        {
            if (_items is not { Count: > 0 } || !_items.Contains(item)) return default;

            // Count is added before the modulo so the first entry wraps to the last: with 3 items,
            // index 0 gives (0 - 1 + 3) % 3 = 2.
            int prevIndex = (_items.IndexOf(item) - 1 + _items.Count) % _items.Count;
            return (T)_items[prevIndex];
        }

        public T GetNextElement<T>(IItem item) where T : IItem
        {
            if (_items is not { Count: > 0 } || !_items.Contains(item)) return default;

            // The last entry wraps to the first: with 3 items, index 2 gives 3 % 3 = 0.
            int nextIndex = (_items.IndexOf(item) + 1) % _items.Count;
            return (T)_items[nextIndex];
        }

        public void DeselectAllImmediate()
        {
            // Walks the hierarchy rather than the recorded list, so it reaches every IItem found
            // there, including ones never passed to AddItem.
            GetComponentsInChildren<IItem>().ToList().ForEach(s => s.DeselectImmediate());
        }

        public int GetCount()
        {
            return GetComponentsInChildren<IItem>().Length;
        }

        public int GetIndex(IItem item)
        {
            // IndexOf yields -1 for an item not found under this object; the clamp turns that into
            // 0, the same answer as for the first child.
            return Mathf.Clamp(GetComponentsInChildren<IItem>().IndexOf(item), 0, int.MaxValue);
        }

        protected override void OnUpdate()
        {
            // Runs before every gate below, so subclasses get this hook even when the application
            // is closed or input is blocked.
            OnUpdateInContainerForItems();

            if (computer.ComputerApplicationId != computerApplicationId) return;

            // Input is ignored while a dialog or common scene element is open, when another player
            // is at the computer, or when the last input came from something other than keyboard
            // and mouse.
            if (_interactionBlocker.IsAnyDialogVisible()
                || _interactionBlocker.IsAnyCommonSceneElementVisible()
                || multiplayerInteractionTarget.PlayerRef != FusionCore.LocalPlayerRef
                || InputService.LastUsedInputType != InputType.KeyboardMouse)
                return;

            EvaluateInput();
        }

        /// <summary>
        /// Called at most once per OnUpdate, and only after all gates pass; subclasses override it
        /// to read their keys.
        /// </summary>
        protected virtual void EvaluateInput()
        {
        }

        protected virtual void OnUpdateInContainerForItems()
        {
        }
    }
}

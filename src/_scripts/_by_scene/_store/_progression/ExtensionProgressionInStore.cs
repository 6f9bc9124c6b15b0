/*
 * Networks whether one ExtensionProgression in the scene is active by syncing its id and an active
 * flag. On the state authority, Apply binds the progression and sets its starting state, and
 * OnInitializeInStore unlocks it again if persistence says it was unlocked. Unlock also switches
 * off the progressions it names, through the shared static dictionary. On every peer, the change
 * handlers resolve the progression from the synced id, show or hide its GameObject with
 * DisableOnUnlock inverting the flag, and fire ExtensionProgressionStateChangedSignal.
 */
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._common;
using _scripts._save_system;
using Fusion;
using JaldaLor.ShopSimulatorModding.Progression;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._progression
{
    public class ExtensionProgressionInStore : NetworkBehaviourInStore
    {
        /// <summary>
        /// Static and shared by all instances; Unlock looks up other progressions here, and
        /// GetExtensionProgression(string) searches its keys.
        /// </summary>
        public static readonly Dictionary<ExtensionProgression, ExtensionProgressionInStore>
            ExtensionProgressionInStoreByExtensionProgression = new();

        public static ExtensionProgressions ExtensionProgressions;

        [Networked, OnChangedRender(nameof(OnExtensionProgressionIdChanged))]
        private NetworkString<_64> ExtensionProgressionId { get; set; }

        [Networked, OnChangedRender(nameof(OnIsActiveChanged))]
        private NetworkBool IsActive { get; set; }

        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;

        private ExtensionProgression _extensionProgression;

        public void Apply(ExtensionProgression extensionProgression)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (!Object)
            {
                return;
            }

            _extensionProgression = extensionProgression;
            ExtensionProgressionId = extensionProgression.GetId();

            // Both lists give a fixed visible result whatever DisableOnUnlock returns. A
            // progression to deactivate gets the flag that OnIsActiveChanged turns into hidden;
            // e.g. DisableOnUnlock true sets IsActive true, which is shown as inactive. One to
            // activate ends up visible. If a progression is in both lists the second assignment
            // wins, and if it is in neither, IsActive is left as it was.
            if (ExtensionProgressions.GetExtensionProgressionToDeactivateInBeginning().Contains(extensionProgression))
            {
                IsActive = extensionProgression.DisableOnUnlock();
            }

            if (ExtensionProgressions.GetExtensionProgressionToActivateInBeginning().Contains(extensionProgression))
            {
                IsActive = !extensionProgression.DisableOnUnlock();
            }
        }

        protected override void OnInitializeInStore()
        {
            // Calls the change handlers once directly so this peer applies the synced id and flag,
            // since both handlers do nothing while IsInitialized() is false.
            OnExtensionProgressionIdChanged();
            OnIsActiveChanged();

            if (!HasStateAuthority)
            {
                return;
            }

            // Only the state authority restores a saved unlock from persistence.
            if (_persistence.HasUnlocked(_extensionProgression))
            {
                Unlock();
            }
        }

        public void Unlock()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            var id = _extensionProgression.GetId();
            StatsUpdater.Instance.TrackExtensionProgression(id);

            // For a progression with DisableOnUnlock, setting the flag to true hides its object.
            IsActive = true;

            foreach (var progression in _extensionProgression.GetExtensionProgressionsThatNeedToBeDisabled())
            {
                // Each listed progression must have an entry in the static dictionary; otherwise
                // the indexer throws KeyNotFoundException.
                ExtensionProgressionInStoreByExtensionProgression[progression].IsActive = false;
            }
        }

        private void OnIsActiveChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            if (!_extensionProgression)
            {
                return;
            }

            // For example, DisableOnUnlock true with IsActive true gives active false, so
            // unlocking such a progression removes its object from view.
            var active = _extensionProgression.DisableOnUnlock() ? !IsActive : (bool)IsActive;

            // SetActive is called only when the state differs, but the signal fires on every
            // change.
            if (_extensionProgression.gameObject.activeSelf != active)
            {
                _extensionProgression.gameObject.SetActive(active);
            }

            _signalBus.Fire(new ExtensionProgressionStateChangedSignal());
        }

        private void OnExtensionProgressionIdChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(ExtensionProgressionId.Value))
            {
                return;
            }

            // The search includes inactive objects, so a progression hidden by its flag is still
            // found; the GameObject is then renamed with the id.
            var allExtensionProgressions = FindObjectsOfType<ExtensionProgression>(true);
            var found = allExtensionProgressions.FirstOrDefault(e => e.GetId() == ExtensionProgressionId.Value);

            if (!found)
            {
                return;
            }

            _extensionProgression = found;
            name = "Extension Progression in Store - " + _extensionProgression.GetId();
        }

        public ExtensionProgression GetExtensionProgression()
        {
            return _extensionProgression;
        }

        public static ExtensionProgression GetExtensionProgression(string id)
        {
            // Linear search over the dictionary keys; returns the first progression with the id,
            // or null.
            foreach (var (progression, _) in ExtensionProgressionInStoreByExtensionProgression)
            {
                if (progression.GetId() == id)
                {
                    return progression;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Signals to react to changes of extension progressions.
    /// </summary>
    public class ExtensionProgressionStateChangedSignal
    {
    }
}

/*
 * Drives the license computer app. It keeps the selected category entry, the set of unlocked
 * license ids and the unlock count in networked properties, and updates the UI when they change.
 * The state authority writes the unlock count every update, and that change redraws a badge
 * showing the count. Changing the selected category first updates each entry's highlight on every
 * peer. After that, on the authority only, it asks the child ContainerForLicenseItems to respawn
 * items for that category and resets the details selection. On first store initialization the
 * authority copies unlocked licenses from the savegame into the networked list.
 */
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._computer._licenses_application._license_category_selection;
using _scripts._by_scene._store._license;
using _scripts._save_system;
using Fusion;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._licenses_application
{
    public class LicenseApplication : ComputerApplication
    {
        [SerializeField] private LicenseItemDetails licenseItemDetails;
        [SerializeField] private LicenseCategorySelection licenseCategorySelection;

        [SerializeField] private GameObject pill;
        [SerializeField] private TMP_Text pillCount;

        /// <summary>
        /// Changing this on the authority triggers OnLicenseCategorySelectionEntryChanged on each
        /// peer, which re-renders the list with sound.
        /// </summary>
        [Networked]
        [OnChangedRender(nameof(OnLicenseCategorySelectionEntryChanged))]
        public LicenseCategorySelectionEntry LicenseCategorySelectionEntry { get; set; }

        /// <summary>
        /// Holds at most 40 ids. Initialize stops adding once that count is reached.
        /// </summary>
        [Networked, Capacity(40)]
        public NetworkLinkedList<NetworkString<_64>> UnlockedLicenseIds { get; }

        [Networked, OnChangedRender(nameof(OnUnlockCountChanged))] public int UnlockCount { get; set; }

        [InjectOptional] private ContentProvider _contentProvider;
        [InjectOptional] private Persistence _persistence;
        [InjectOptional] private LicenseManager _licenseManager;
        [InjectOptional] private FusionCore _fusionCore;


        private bool _initialized;

        private MultiplayerInteractionTarget _multiplayerInteractionTarget;


        /// <summary>
        /// Calls OnUnlockCountChanged directly because OnChangedRender reacts only to changes, so
        /// the badge would otherwise show nothing until the first change. The _initialized flag
        /// makes sure the savegame seeding runs at most once.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnUnlockCountChanged();
            _multiplayerInteractionTarget = GetComponentInParent<MultiplayerInteractionTarget>();
            if (!_initialized)
            {
                Initialize();
                _initialized = true;
            }
        }

        /// <summary>
        /// Launching refreshes the list silently. With false, the short-circuit in
        /// UpdateLicenseItems also skips reading the interaction target.
        /// </summary>
        protected override void OnLaunch()
        {
            UpdateLicenseItems(false);
        }

        /// <summary>
        /// Only the authority writes UnlockCount, and other peers receive it through the networked
        /// property.
        /// </summary>
        protected override void OnUpdate()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            UnlockCount = _licenseManager.GetUnlockCount();
        }

        private void OnUnlockCountChanged()
        {
            UpdatePillThatShowsUnlockCountOfLicenses(UnlockCount);
        }

        /// <summary>
        /// The badge is hidden at zero and shown otherwise. For example, a count of 3 makes it
        /// visible with the text "3".
        /// </summary>
        private void UpdatePillThatShowsUnlockCountOfLicenses(int count)
        {
            var countIsNotZero = count > 0;
            pill.gameObject.SetActive(countIsNotZero);

            pillCount.text = count.ToString();
        }

        /// <summary>
        /// Walks every known license and adds the id of each one the save marks as unlocked. It
        /// returns at 40 entries, which also ends the loop, so any later unlocked licenses are not
        /// added.
        /// </summary>
        private void Initialize()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            // Adds missing entries to Network-Sync because of savegame data.
            foreach (var license in _contentProvider.GetAllLicenses())
            {
                var unlocked = _persistence.HasUnlocked(license);

                if (!unlocked)
                {
                    continue;
                }

                if (UnlockedLicenseIds.Count >= 40)
                {
                    return;
                }

                UnlockedLicenseIds.Add(license.GetId());
            }
        }

        private void OnLicenseCategorySelectionEntryChanged()
        {
            UpdateLicenseItems(true);
        }

        /// <summary>
        /// Highlighting runs on every peer so all players see the same selected category. Sound
        /// plays only when requested and only for the player whose PlayerRef matches the
        /// interaction target.
        /// </summary>
        private void UpdateLicenseItems(bool playWithSound)
        {
            licenseCategorySelection.DeselectAllImmediate();

            foreach (var entry in GetComponentsInChildren<LicenseCategorySelectionEntry>())
            {
                // This comparison uses Unity object equality against the networked selected entry.
                if (entry == LicenseCategorySelectionEntry)
                {
                    entry.Select(playWithSound &&
                                 _multiplayerInteractionTarget.PlayerRef == _fusionCore.LocalPlayerRef);
                    licenseCategorySelection.ScrollTo(LicenseCategorySelectionEntry);
                }
                else
                {
                    entry.DeselectImmediate();
                }
            }

            // Everything after this point spawns or changes networked state, so it is limited to
            // the authority.
            if (!HasStateAuthority)
            {
                return;
            }

            // The implicit bool check on the entry fails both when it is null and when it has been
            // destroyed, so nothing is spawned until a category is selected.
            if (_contentProvider == null || !LicenseCategorySelectionEntry)
            {
                return;
            }

            var licenseCategory = _contentProvider.GetLicenseCategory(LicenseCategorySelectionEntry.LicenseCategoryId.Value);

            GetComponentInChildren<ContainerForLicenseItems>().Show(licenseCategory);

            licenseItemDetails.ResetSelection();
        }
    }
}

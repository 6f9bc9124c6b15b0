/*
 * Networked entry for one license category in the licenses app. Its networked state is the parent
 * selection, the category id and an unlock badge flag, which is 2 + 129 + 1 = 132 words as weaved.
 * The id is resolved to a category that gives the name written into every label and an optional
 * icon. While the entry is active, the state authority rechecks on each update whether the
 * category holds a license that can be unlocked, and the badge on every peer follows that flag.
 * Clicks send a selection RPC through the local player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using TMPro;
using Zenject;
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._store._computer._licenses_application._license_category_selection
{
    [NetworkBehaviourWeaved(132)]
    public class LicenseCategorySelectionEntry : NetworkBehaviourInStore, ILocalized
    {
        [SerializeField]
        private GameObject withIcon;
        [SerializeField]
        private GameObject withoutIcon;
        [SerializeField]
        private List<TMP_Text> texts;
        [SerializeField]
        private Image image;
        [SerializeField]
        private GameObject hasLicenseThatCanBeUnlocked;

        [Networked, OnChangedRender(nameof(OnLicenseCategorySelectionChanged))]
        public LicenseCategorySelection LicenseCategorySelection { get; set; }
        [Networked, OnChangedRender(nameof(OnShopCategoryIdChanged))]
        public NetworkString<_128> LicenseCategoryId { get; set; }
        [Networked, OnChangedRender(nameof(OnHasLicenseThatCanBeUnlockedChanged))]
        public NetworkBool HasLicenseThatCanBeUnlocked { get; set; }

        [Inject]
        private FusionCore _fusionCore;
        [Inject]
        private ContentProvider _contentProvider;
        [Inject]
        private _scripts._by_scene._store._license.LicenseManager _licenseManager;

        /// <summary>
        /// Resolved from LicenseCategoryId. It stays unset until an id resolves, and both OnUpdate
        /// and UpdateUi wait for it.
        /// </summary>
        JaldaLor.ShopSimulatorModding.License.LicenseCategory _licenseCategory;

        private List<ISelectEffect> _selectEffects;
        
        protected override void OnInitializeInStore()
        {
            // The id is handled first so the category is resolved before the other state is
            // applied.
            OnShopCategoryIdChanged();
            OnLicenseCategorySelectionChanged();
            OnHasLicenseThatCanBeUnlockedChanged();
        }

        private void InitializeIfNecessary()
        {
            if (_selectEffects != null)
            {
                return;
            }
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        protected override void OnUpdate()
        {
            if (!Object || !HasStateAuthority)
            {
                return;
            }

            if (!IsInitialized() || !_licenseCategory)
            {
                return;
            }

            // Written on the state authority each update. As a networked property, its change
            // callback updates the badge on clients.
            HasLicenseThatCanBeUnlocked = _licenseManager.HasLicenseThatCanBeUnlocked(_licenseCategory);
        }

        private void OnHasLicenseThatCanBeUnlockedChanged()
        {
            hasLicenseThatCanBeUnlocked.SetActive(HasLicenseThatCanBeUnlocked);
        }

        private void OnLicenseCategorySelectionChanged()
        {
            MoveToNewParent.MoveUiElement(transform, LicenseCategorySelection);
        }

        private void OnShopCategoryIdChanged()
        {
            // Re-resolved on every id change, so the entry always shows the category its current
            // id names.
            _licenseCategory = _contentProvider.GetLicenseCategory(LicenseCategoryId.Value);
            UpdateUi();
        }

        private void UpdateUi()
        {
            if (!IsInitialized() || !_licenseCategory)
            {
                return;
            }

            var displayName = contentLocalization.ResolveLicenseCategoryName(_licenseCategory);
            // Every label in the list gets the same localized name, whichever layout variant is
            // showing.
            foreach (var text in texts)
            {
                text.text = displayName;
            }
            image.sprite = _licenseCategory.icon;
            // Shows the icon layout when the category has a sprite and the plain layout when it
            // does not, so exactly one of the two is active.
            withIcon.gameObject.SetActive(image.sprite != null);
            withoutIcon.gameObject.SetActive(image.sprite == null);
        }
        
        public void OnClick()
        {
            // Passes the LicenseApplication found above this entry, so the entry must sit inside
            // that application's hierarchy.
            _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectCategory(GetComponentInParent<LicenseApplication>(), this);
        }

        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.Select());
            if (withSound)
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Category", true);
            }
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.DeselectImmediate());
        }

        GameObject ILocalized.gameObject => base.gameObject;

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }
    }
}

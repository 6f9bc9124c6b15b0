/*
 * Gives each sign object in the scene a localized, font-adjusted text once. The scan runs at store
 * initialization and again on every extension progression change, so signs that appear later are
 * also covered.
 */
using System;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._progression;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Sign;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._sign
{
    public class ApplyLocalizationOnSignsInEnvironment : MonoBehaviourInStore
    {
        [Inject] private SignalBus _signalBus;
        [Inject] private DiContainer _diContainer;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<ExtensionProgressionStateChangedSignal>(OnExtensionProgressionStateChanged);
            CheckForNewSigns();
        }

        private void OnExtensionProgressionStateChanged()
        {
            CheckForNewSigns();
        }

        private void CheckForNewSigns()
        {
            foreach (var sign in UnityEngine.Object.FindObjectsOfType<Sign>())
            {
                // An existing LocalizedText marks the sign as already handled, so repeated scans
                // only touch new signs.
                if (sign.TryGetComponent(out LocalizedText _))
                    continue;

                var newLocalizedText = sign.AddComponent<LocalizedText>();
                // For example a Billboard sign type becomes the key "sign.billboard"; the text is
                // resolved right away rather than left for the component to fill in.
                var localizationKey = "sign." + sign.GetSignType().ToString().ToLower();
                newLocalizedText.translationKey = localizationKey;
                var tmpText = sign.GetComponent<TMP_Text>();
                tmpText.text = LocalizationService.Instance.ResolveLocalizationKey(localizationKey);
                FontSetter.Instance.SetOnSigns(tmpText, sign.GetSignType() == SignType.Billboard);
                // Injects the sign's game object so the components just added receive their
                // dependencies.
                _diContainer.InjectGameObject(sign.gameObject);
            }
        }
    }
}

/*
 * Holds the shop's day counter as a networked value. On store initialization the state authority
 * loads it from persistence, and GoToNextDay raises it and saves it; calls from other peers are
 * ignored. Each change refreshes the localized day label and fires DayChangedSignal, which Time
 * turns into the start of a new day. Language changes refresh the label through ILocalized.
 */
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._common;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._time
{
    public class Day : NetworkBehaviourInStore, ILocalized
    {
        [Networked][OnChangedRender(nameof(OnDayValueChanged))] public int DayValue { get; set; }
        [SerializeField] private TMP_Text text;
        
        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;
        
        public static Day Instance { get; private set; }
        
        GameObject ILocalized.gameObject => gameObject;
        
        public override void Spawned()
        {
            Instance = this;
        }

        protected override void OnInitializeInStore()
        {
            if (HasStateAuthority)
            {
                DayValue = _persistence.GetDay();
            }

            UpdateText();
        }

        public void GoToNextDay()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            DayValue++;
            _persistence.SetDay(DayValue);
        }

        private void OnDayValueChanged()
        {
            UpdateText();

            _signalBus.Fire(new DayChangedSignal());
        }

        private void UpdateText()
        {
            // The label stays unchanged until the network object is valid and the localization
            // service exists.
            if (!Object || !LocalizationService.Instance)
            {
                return;
            }
        
            // The localized text for store-status.day gets the day number as its {0} argument.
            text.text = string.Format(
                LocalizationService.Instance.ResolveLocalizationKey("store-status.day"), DayValue);
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }
    }
}

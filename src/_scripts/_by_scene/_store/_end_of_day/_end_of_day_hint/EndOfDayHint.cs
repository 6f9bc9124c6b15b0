/*
 * Shows an end-of-day hint telling players how many of them are in the office and lets the host
 * end the day once everyone is there. Joining and leaving players, a language change and
 * UpdatePlayerCountInOffice all rebuild the text and the end-day control. EndOfDaySignal fades the
 * hint in and plays a bell. DayChangedSignal only clears the visibility flag. OnUpdate listens for
 * the end-day button, but only on the server and only while the hint is fully shown, the control
 * is active and no dialog or common scene element is open.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player._signal;
using _modules._simple_fusion._signals;
using _scripts._by_scene._store._time;
using _scripts._tools;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEngine;
using Zenject;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._end_of_day._end_of_day_hint
{
    public class EndOfDayHint : MonoBehaviourInStore, ILocalized
    {
        [SerializeField] private TMP_Text descriptionText;
        [SerializeField] private SimpleUiElement simpleUiElement;
        [SerializeField] private GameObject controlEntry;

        [Inject] private PlayerManager _playerManager;
        [Inject] private SignalBus _signalBus;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private InputService _inputService;
        [Inject] private FusionCore _fusionCore;

        private int _playerCountInOffice;
        /// <summary>
        /// True from the first end-of-day signal of a day until the day changes. It keeps the bell
        /// from replaying and stops FadeInFromRight from showing the hint on other days.
        /// </summary>
        private bool _shouldBeVisible;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<PlayerJoinedSignal>(UpdateTextAndControlEntry);
            _signalBus.Subscribe<PlayerLeftSignal>(UpdateTextAndControlEntry);
            _signalBus.Subscribe<EndOfDaySignal>(UpdateShowState);
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            
            UpdateTextAndControlEntry();
        }

        protected override void OnUpdate()
        {
            // Ignores the end-day key while any dialog or common scene UI is open, so the key
            // press belongs to that UI.
            if (_interactionBlocker.IsAnyCommonSceneElementVisible() || _interactionBlocker.IsAnyDialogVisible())
            {
                return;
            }
            
            // The control entry is only active on the server once everyone is in the office (see
            // UpdateTextAndControlEntry), so this also blocks early ending.
            if (!simpleUiElement.IsCompletelyVisible() || !controlEntry.activeSelf)
            {
                return;
            }

            if (!_fusionCore.IsServer)
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.EndDay))
            {
                EndDay();
            }
        }

        private void EndDay()
        {
            Time.Instance.EndDay();
        }

        private void UpdateShowState()
        {
            if (!Time.Instance.HasReachedEndOfDay())
            {
                // Before the end of day the hint is hidden at once with no fade, and the flag is
                // reset so a later end-of-day signal rings the bell again.
                _shouldBeVisible = false;
                simpleUiElement.HideImmediate();
                return;
            }

            if (simpleUiElement.IsHidden())
            {
                // The bell plays only on the first showing per day; if the hint was faded out and
                // this runs again, it fades back in silently.
                if (!_shouldBeVisible)
                {
                    SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/End of Day/Bell", true);
                }
                
                _shouldBeVisible = true;
                simpleUiElement.FadeInFromRight();
            }
        }

        private void OnDayChangedSignal()
        {
            _shouldBeVisible = false;
        }

        public void UpdatePlayerCountInOffice(int playerCountInOffice)
        {
            _playerCountInOffice = playerCountInOffice;
            UpdateTextAndControlEntry();
        }

        public void OnLanguageHasChanged()
        {
            UpdateTextAndControlEntry();
        }

        private void UpdateTextAndControlEntry()
        {
            if (!IsInitialized())
            {
                return;
            }

            int playerCount = _playerManager.GetAllPlayers().Count;
            // The first argument is the office count, coloured positive only when it reaches the
            // total. For example, 2 of 3 players shows "2" in the negative colour, while 3 of 3
            // shows it in the positive colour.
            descriptionText.text = string.Format(LocalizationService.Instance.ResolveLocalizationKey("end-of-day-hint.description"), ColorText.Color(_playerCountInOffice.ToString(), (_playerCountInOffice >= playerCount)), playerCount);
            // The end-day control appears only for the host and only when the office count is at
            // least the player count.
            controlEntry.SetActive(_fusionCore.IsServer && _playerCountInOffice >= playerCount);
        }

        public void FadeOutToRight()
        {
            simpleUiElement.FadeOutToRight();
        }

        public void FadeInFromRight()
        {
            // Callers can fade the hint back in only when the end of day has already been
            // signalled this day; otherwise nothing happens.
            if (!_shouldBeVisible)
            {
                return;
            }
            simpleUiElement.FadeInFromRight();
        }
    }
}

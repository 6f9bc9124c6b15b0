/*
 * Drives the shop configuration wizard as a single-select over the ConfigurationStep components
 * found among its children. Input is ignored until at least 0.1 s has passed and the loading
 * screen is hidden, and also while a common scene element blocks interaction. Continue advances
 * one step; on the last step it either persists the shop name, logo id and color, saves, and loads
 * Store (single player) or Host Screen, or shows a throttled "incomplete" notification. Back on
 * the first step deletes the current save slot and loads the configured back scenes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._game_mode_selection;
using _scripts._by_scene._save_slot_selection;
using _scripts._save_system;
using _scripts._tools;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleSaveSystem.Core;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using Produktivkeller.SimpleUiKit.Core.Select;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._shop_configuration
{
    public class ConfigurationSteps : SingleSelect
    {
        /// <summary>
        /// These two scene lists are used only when Back is triggered on the first step.
        /// </summary>
        [SerializeField] private List<string> scenesToUnloadOnBack;
        [SerializeField] private List<string> scenesToLoadOnBack;

        [Inject] private Notifications _notifications;
        [Inject] private Launcher _launcher;
        [Inject] private Persistence _persistence;
        [Inject] private ShopNamePreview _shopNamePreview;
        [Inject] private _shop_configuration._logo.LogoPreview _logoPreview;
        [Inject] private _shop_configuration._color.ColorPreview _colorPreview;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private InputService _inputService;
        [Inject] private ISaveService _saveService;

        /// <summary>
        /// Filled lazily on first use by InitializeIfNecessary. Its Count bounds Next and Continue.
        /// </summary>
        private List<ConfigurationStep> _configurationSteps;
        /// <summary>
        /// Starts at 0, so a notification can appear only once Time.time exceeds 3.5 seconds.
        /// </summary>
        private float _timeOfLastNotification;
        /// <summary>
        /// Set by the start coroutine. Update ignores all input until then.
        /// </summary>
        private bool _isReadyForInput;

        protected override void Start()
        {
            base.Start();

            StartCoroutine(SelectFirstAfterLoadingScreenIsHidden());
        }

        private IEnumerator SelectFirstAfterLoadingScreenIsHidden()
        {
            yield return new WaitForSeconds(0.1f);

            // LoadingScreen.Instance may not exist yet. Unity's bool conversion treats a missing
            // or destroyed instance as false, so the loop keeps waiting.
            while (!LoadingScreen.Instance || !LoadingScreen.Instance.IsHidden())
            {
                yield return null;
            }

            _isReadyForInput = true;

            SelectFirstAvailable();
        }

        private void Update()
        {
            if (!_isReadyForInput)
            {
                return;
            }

            if (_interactionBlocker.IsAnyCommonSceneElementVisible())
            {
                return;
            }

            // All three buttons are checked in the same frame, so more than one action can fire in
            // a single frame.
            if (_inputService.GetButtonDown(RewiredConsts.Action.UiSubmit))
            {
                Continue();
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.UiPreviousTab))
            {
                Previous();
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.UiNextTab))
            {
                Next();
            }
        }

        private void InitializeIfNecessary()
        {
            if (_configurationSteps != null)
            {
                return;
            }

            _configurationSteps = GetComponentsInChildren<ConfigurationStep>().ToList();
        }

        public bool IsCompleted()
        {
            InitializeIfNecessary();

            // All returns true for an empty list, so a wizard with no steps counts as completed.
            return _configurationSteps.All(c => c.IsCompleted());
        }

        private void Previous()
        {
            InitializeIfNecessary();

            // Covers both the first step (0) and having no active step (-1). Both play the error
            // sound and do nothing else.
            if (GetActiveIndex() <= 0)
            {
                SoundAccess.GetInstance()
                    .PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Error");

                return;
            }

            SoundAccess.GetInstance()
                .PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Back");

            DeselectAllImmediate();
            SelectPrevious();
        }

        private void Next()
        {
            InitializeIfNecessary();

            // With three steps, index 2 is not below Count - 1, which is 2, so the error sound
            // plays and the selection stays where it is.
            if (GetActiveIndex() >= _configurationSteps.Count - 1)
            {
                SoundAccess.GetInstance()
                    .PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Error");

                return;
            }

            SoundAccess.GetInstance()
                .PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Continue");

            DeselectAllImmediate();
            SelectNext();
        }

        public void Back()
        {
            InitializeIfNecessary();

            SoundAccess.GetInstance()
                .PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Back");

            // Leaving the wizard from the first step (or with no active step) deletes the save
            // slot that was being configured before returning to the previous scenes.
            if (GetActiveIndex() <= 0)
            {
                _saveService.Delete(SaveSlotButtonForShopSimulator.SaveSlot);

                LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnloadOnBack, scenesToLoadOnBack);

                return;
            }

            DeselectAllImmediate();
            SelectPrevious();
        }

        public void Continue()
        {
            InitializeIfNecessary();

            // The continue sound plays before any checks, so it is heard even when the
            // configuration turns out to be incomplete.
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Continue");

            if (GetActiveIndex() >= _configurationSteps.Count - 1)
            {
                if (IsCompleted())
                {
                    // The name comes from the preview text, which is already trimmed, rather than
                    // from the raw input field.
                    _persistence.SetInitialShopConfiguration(
                        _shopNamePreview.GetValue(),
                        _logoPreview.GetLogoId(),
                        _colorPreview.GetColor()
                    );

                    _persistence.Save();

                    GoToStoreOrToHostScreen();

                    return;
                }

                // The notification lasts 3 and is shown at most once every 3.5 seconds, so
                // repeated presses do not stack it.
                if (Time.time > _timeOfLastNotification + 3.5f)
                {
                    _timeOfLastNotification = Time.time;

                    _notifications.Show(
                        LocalizationService.Instance.ResolveLocalizationKey(
                            "shop-configuration.notification.incomplete.title"
                        ),
                        LocalizationService.Instance.ResolveLocalizationKey(
                            "shop-configuration.notification.incomplete.description"
                        ),
                        3
                    );
                }

                return;
            }

            DeselectAllImmediate();
            SelectNext();
        }

        private void GoToStoreOrToHostScreen()
        {
            // Static flag set earlier by game mode selection.
            if (GameModeSelectable.HasSelectedSinglePlayer)
            {
                _launcher.StartSinglePlayer();

                // CanStartLoading is passed as a predicate that reports whether the launcher has
                // finished starting single player.
                LoadingScreen.Instance
                    .FadeInAndUnloadAndLoad(
                        new List<string>() {"Shop Configuration"}, 
                        new List<string>() {"Store"}, 
                        CanStartLoading
                    );

                return;
            }

            LoadingScreen.Instance.FadeInAndUnloadAndLoad(
                new List<string>() {"Shop Configuration"},
                new List<string>() {"Host Screen"}
            );
        }

        private bool CanStartLoading()
        {
            return _launcher.SinglePlayerHasStarted;
        }
    }
}

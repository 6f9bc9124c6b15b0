/*
 * Drives the on-screen quest panel from the current quest in Quests.Instance. On each quest,
 * statistics, shop-open or language change, it rebuilds the header and a progress description and
 * fades the panel in or out. Each quest type maps to a builder that returns both the formatted
 * text and whether the requirement is met, and QuestIsCompleted reuses the same builders for other
 * callers. When the requirement is met on the server, a call to Quests.CompleteQuest is scheduled
 * three seconds later and stopped if a later update finds the requirement unmet. The
 * _lastSeenQuestId and _completed fields carry state between updates so a just-finished quest can
 * be detected and completion is scheduled only once.
 */
using System;
using System.Collections;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._store._quest._quest_guidance;
using _scripts._by_scene._store._statistics;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleSaveSystem.SaveSystem.Core;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using JaldaLor.ShopSimulatorModding.License;
using JaldaLor.ShopSimulatorModding.Progression;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Zenject;
using Random = UnityEngine.Random;

namespace _scripts._by_scene._store._quest
{
    public class QuestProgress : MonoBehaviourInStore, ILocalized
    {
        [SerializeField] private TMP_Text headerText;
        [SerializeField] private TMP_Text descriptionText;

        [SerializeField] private SimpleUiElement simpleUiElement;
        [SerializeField] private GameObject completedHint;
        [SerializeField] private QuestGuidanceManager questGuidanceManager;

        [Inject] private SignalBus _signalBus;
        [Inject] private FusionCore _fusionCore;
        [Inject] private CharacterSelection _characterSelection;
        [Inject] private ContentProvider _contentProvider;
        [Inject] private ContentLocalization _contentLocalization;

        /// <summary>
        /// Set just before UpdateUi calls Hide or Show; Show does nothing while it is false, so a
        /// public Show call cannot reveal the panel when UpdateUi last hid it.
        /// </summary>
        private bool _shouldBeVisible;
        /// <summary>
        /// Quest id seen at the previous quest-change signal; JustCompletedQuest compares it with
        /// the current id to spot a quest that has just ended.
        /// </summary>
        private QuestId _lastSeenQuestId = QuestId.None;
        /// <summary>
        /// True once completion has been scheduled for the current fulfilled requirement, so
        /// repeated updates do not start a second completion; cleared when requirements fail, when
        /// no quest is active, or after the completion sound plays.
        /// </summary>
        private bool _completed;
        /// <summary>
        /// Handle to the pending delayed completion, kept so UpdateUi can stop it if progress drops
        /// back.
        /// </summary>
        private Coroutine _completeQuestCoroutine;

        /// <summary>
        /// Subscribes first and then runs each handler once, so the panel reflects the state that
        /// existed before any signal arrives.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<QuestChangedSignal>(OnQuestChangedSignal);
            _signalBus.Subscribe<StatisticsChangedSignal>(OnStatisticsChangedSignal);
            _signalBus.Subscribe<ShopIsOpenChanged>(OnShopIsOpenChanged);

            OnQuestChangedSignal();
            OnStatisticsChangedSignal();
            OnShopIsOpenChanged();
        }

        private void OnQuestChangedSignal()
        {
            // A switch from a real quest to None means Quests.CompleteQuest just cleared it, so
            // the sound plays and _completed is cleared to let the next quest schedule its own
            // completion.
            if (JustCompletedQuest())
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Quest Progress/Complete", true);
                _completed = false;
            }

            UpdateUi();
            // Recorded after UpdateUi so the next signal compares against this quest; if Quests
            // has not spawned, the previous value is kept.
            if (Quests.Instance) _lastSeenQuestId = Quests.Instance.QuestId;
        }

        /// <summary>
        /// Waits for a character to be selected and then five more seconds before retrying
        /// UpdateUi. Each UpdateUi call made before selection starts its own copy, so several may
        /// run and each ends with an update.
        /// </summary>
        IEnumerator UpdateUiWhenCharacterIsSelected()
        {
            yield return new WaitUntil(_characterSelection.CharacterWasSelected);
            yield return new WaitForSeconds(5);
            UpdateUi();
        }

        /// <summary>
        /// Example: last seen OrderArticle and now None gives true; None before and None now gives
        /// false, so no sound plays at startup.
        /// </summary>
        private bool JustCompletedQuest()
        {
            return Quests.Instance && Quests.Instance.QuestId == QuestId.None &&
                   _lastSeenQuestId != QuestId.None;
        }

        private void OnStatisticsChangedSignal()
        {
            UpdateUi();
        }

        private void OnShopIsOpenChanged()
        {
            UpdateUi();
        }

        /// <summary>
        /// Rebuilds the panel, with early exits checked in order: not initialized, no character yet
        /// (retry later), no active quest or missing singletons (hide), and an unlock quest with no
        /// target id yet (leave the panel as it is).
        /// </summary>
        private void UpdateUi()
        {
            if (!IsInitialized())
            {
                return;
            }

            if (!_characterSelection.CharacterWasSelected())
            {
                StartCoroutine(UpdateUiWhenCharacterIsSelected());
                return;
            }

            // Statistics is read by most description builders, so its absence is handled the same
            // way as having no quest.
            if (!Statistics.Instance || !Quests.Instance || Quests.Instance.QuestId == QuestId.None)
            {
                if (!simpleUiElement.IsHidden())
                {
                    _shouldBeVisible = false;
                    Hide();
                }

                _completed = false;
                return;
            }

            // The unlock quest can be active before its license or extension id is set. With both
            // empty there is nothing to describe; setting an id fires another QuestChangedSignal,
            // which comes back here.
            if (Quests.Instance.QuestId == QuestId.UnlockAllLicensesAndExtensionProgressions &&
                (string.IsNullOrWhiteSpace(Quests.Instance.ExtensionProgressionId.Value) &&
                 string.IsNullOrWhiteSpace(Quests.Instance.LicenseId.Value)))
            {
                return;
            }

            // Shows only when hidden, so repeated updates do not restart the fade.
            if (simpleUiElement.IsHidden())
            {
                _shouldBeVisible = true;
                Show();
            }

            var questId = Quests.Instance.QuestId;
            // The header key is built from the enum name, for example quest.name.OrderArticle.
            headerText.text = SingletonMonoBehaviour<LocalizationService>.Instance
                .ResolveLocalizationKey($"quest.name.{questId}");
            var (description, requirementsAreFulfilled) =
                BuildDescriptionTextAndCheckIfRequirementsAreFulfilled(questId);
            descriptionText.text = description;
            // The hint appears as soon as the requirement is met, before the three-second delay
            // ends.
            completedHint.SetActive(requirementsAreFulfilled);

            // Guidance and the completion below are started only on the server; clients only
            // update the text and hint. StartGuidance is called on every update while a quest is
            // shown.
            if (_fusionCore.IsServer)
            {
                questGuidanceManager.StartGuidance(questId);
            }

            // Progress fell below the requirement, for example the shop was closed again during
            // the delay. The pending completion is stopped and can be scheduled again on a later
            // update.
            if (!requirementsAreFulfilled)
            {
                _completed = false;
                if (_completeQuestCoroutine != null)
                {
                    StopCoroutine(_completeQuestCoroutine);
                    _completeQuestCoroutine = null;
                }
            }

            // The _completed check keeps a stream of updates from scheduling more than once; the
            // server then calls CompleteQuest after 3 seconds.
            if (requirementsAreFulfilled && !_completed && _fusionCore.IsServer)
            {
                _completed = true;
                _completeQuestCoroutine = StartCoroutine(Produktivkeller.SimpleCoroutines.Coroutines.InvokeAction(CompleteQuest, 3f));
            }
        }

        /// <summary>
        /// Evaluates any quest's requirement without touching the UI, discarding the text;
        /// QuestId.None yields false.
        /// </summary>
        public bool QuestIsCompleted(QuestId questId)
        {
            var (_, requirementsAreFulfilled) =
                BuildDescriptionTextAndCheckIfRequirementsAreFulfilled(questId);
            return requirementsAreFulfilled;
        }

        /// <summary>
        /// Dispatches to the builder for each quest type; each returns the description and whether
        /// it is fulfilled, and an unlisted enum value throws.
        /// </summary>
        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled(QuestId questId)
        {
            return questId switch
            {
                QuestId.OrderArticle => BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_OrderArticle(),
                QuestId.PlaceArticle => BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_PlaceArticle(),
                QuestId.SetPrice => BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_SetPrice(),
                QuestId.OpenShop => BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_OpenShop(),
                QuestId.ServeCustomer => BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_ServeCustomer(),
                QuestId.BuyLicense => BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_BuyLicense(),
                QuestId.PlaceFurniture => BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_PlaceFurniture(),
                QuestId.UnlockAllLicensesAndExtensionProgressions =>
                    BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_UnlockAllLicensesAndExtensionProgressions(),
                QuestId.None => ("", false),
                _ => throw new ArgumentOutOfRangeException(nameof(questId), questId, null)
            };
        }

        /// <summary>
        /// Needs 3 ordered articles, or 4 when the scenario id is pet-shop; the count comes from a
        /// fresh statistics snapshot.
        /// </summary>
        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_OrderArticle()
        {
            var articlesRequired = 3;
            if (contentProvider.GetScenarioId() == "pet-shop") articlesRequired = 4;
            return BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId.OrderArticle,
                Statistics.Instance.GetCompleteStatisticsSnapshot().ArticlesOrdered, articlesRequired);
        }

        /// <summary>
        /// Needs 6 placed articles, or 12 for the pet-shop scenario.
        /// </summary>
        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_PlaceArticle()
        {
            var articlesRequired = 6;
            if (contentProvider.GetScenarioId() == "pet-shop") articlesRequired = 12;
            return BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId.PlaceArticle,
                Statistics.Instance.GetCompleteStatisticsSnapshot().ArticlesPlaced, articlesRequired);
        }

        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_SetPrice()
        {
            var pricesRequired = 1;
            return BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId.SetPrice,
                Statistics.Instance.GetCompleteStatisticsSnapshot().PricesSet, pricesRequired);
        }

        /// <summary>
        /// Maps the entry sign's current state to 1 or 0 against a requirement of 1, so the quest
        /// counts as fulfilled only while the shop is open at that moment.
        /// </summary>
        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_OpenShop()
        {
            var shopOpenRequired = 1;
            return BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId.OpenShop,
                EntrySign.Instance.IsCurrentlyOpen() ? 1 : 0, shopOpenRequired);
        }

        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_ServeCustomer()
        {
            var customersRequired = 5;
            return BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId.ServeCustomer,
                Statistics.Instance.GetCompleteStatisticsSnapshot().Customers, customersRequired);
        }

        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_BuyLicense()
        {
            var licensesRequired = 1;
            return BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId.BuyLicense,
                Statistics.Instance.GetCompleteStatisticsSnapshot().UnlockedLicenses, licensesRequired);
        }

        /// <summary>
        /// Sums the counts of all furniture entries, subtracts 2 (3 for pet-shop), clamps at 0 and
        /// requires 1. For example, 3 pieces in a normal scenario give 1, which fulfils the quest,
        /// while 2 pieces give 0.
        /// </summary>
        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_PlaceFurniture()
        {
            var furnitureInShop = Statistics.Instance.GetCompleteStatisticsSnapshot().FurnitureInShop
                .Sum(f => f.Value);

            var furnitureRequire = 2;

            if (contentProvider.GetScenarioId() == "pet-shop") furnitureRequire = 3;

            var finalValue = Mathf.Clamp(furnitureInShop - furnitureRequire, 0, int.MaxValue);
            return BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId.PlaceFurniture, finalValue, 1);
        }

        /// <summary>
        /// A license id takes precedence when both ids are set. Each branch formats the localized
        /// template with a colored 0 or 1 as progress, 1 as the requirement and the target's
        /// localized name. It returns empty text and false when Quests is missing or neither id is
        /// set.
        /// </summary>
        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_UnlockAllLicensesAndExtensionProgressions()
        {
            if (!Quests.Instance) return ("", false);

            string localizationKey;
            bool isFulfilled;
            if (!string.IsNullOrWhiteSpace(Quests.Instance.LicenseId.Value))
            {
                var allUnlockedLicenseIds =
                    Statistics.Instance.GetCompleteStatisticsSnapshot_UnlockedLicenses().UnlockedLicenseIds;
                // Fulfilled once the quest's license id appears in the unlocked list of a fresh
                // snapshot; the extension branch below checks its id the same way.
                isFulfilled = allUnlockedLicenseIds.Contains(Quests.Instance.LicenseId.Value);
                localizationKey = SingletonMonoBehaviour<LocalizationService>.Instance
                    .ResolveLocalizationKey("quest.description.unlock-license");
                return (string.Format(localizationKey, ColorText.Color(isFulfilled ? 1 : 0, isFulfilled), 1,
                    _contentLocalization.ResolveLicenseName(_contentProvider.GetLicense(Quests.Instance.LicenseId
                        .Value))), isFulfilled);
            }

            if (!string.IsNullOrWhiteSpace(Quests.Instance.ExtensionProgressionId.Value))
            {
                var allUnlockedExtensionProgressionIds =
                    Statistics.Instance.GetCompleteStatisticsSnapshot_UnlockedExtensionProgressions()
                        .UnlockedExtensionProgressionIds;
                isFulfilled = allUnlockedExtensionProgressionIds.Contains(Quests.Instance.ExtensionProgressionId
                    .Value);
                localizationKey = SingletonMonoBehaviour<LocalizationService>.Instance
                    .ResolveLocalizationKey("quest.description.unlock-extension-progression");
                return (string.Format(localizationKey, ColorText.Color(isFulfilled ? 1 : 0, isFulfilled), 1,
                    _contentLocalization.ResolveExtensionProgressionName(
                        ExtensionProgressionInStore.GetExtensionProgression(Quests.Instance.ExtensionProgressionId
                            .Value))), isFulfilled);
            }

            return ("", false);
        }

        /// <summary>
        /// Looks up quest.description.{questId} and formats argument 0 with the value, colored by
        /// fulfilment, and argument 1 with the requirement. For example, value 2 with requirement 3
        /// gives a colored 2 and 3, with isFulfilled false.
        /// </summary>
        private (string, bool) BuildDescriptionTextAndCheckIfRequirementsAreFulfilled_Generic(QuestId questId,
            int value, int requirement)
        {
            var unresolved = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey($"quest.description.{questId}");
            var isFulfilled = value >= requirement;
            return (
                string.Format(unresolved, ColorText.Color(value, isFulfilled), requirement)
                , isFulfilled);
        }

        /// <summary>
        /// Invoked by the delayed coroutine; Quests.CompleteQuest itself checks state authority and
        /// whether the quest is already recorded.
        /// </summary>
        private void CompleteQuest()
        {
            Quests.Instance.CompleteQuest();
        }

        /// <summary>
        /// Satisfies ILocalized's gameObject member with this component's GameObject.
        /// </summary>
        GameObject ILocalized.gameObject => base.gameObject;

        /// <summary>
        /// Header and description are resolved when the UI updates, so a language switch needs a
        /// full rebuild.
        /// </summary>
        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }

        /// <summary>
        /// Fades out unconditionally; only Show checks _shouldBeVisible.
        /// </summary>
        public void Hide()
        {
            simpleUiElement.FadeOutToRight();
        }

        public void Show()
        {
            if (!_shouldBeVisible) return;
            simpleUiElement.FadeInFromRight();
        }
    }
}

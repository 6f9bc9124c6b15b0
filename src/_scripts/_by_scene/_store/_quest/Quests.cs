/*
 * Holds the networked current quest and, on the state authority, chooses the next one. After the
 * checking canvas is hidden it polls every two seconds and assigns the first configured quest not
 * yet completed in persistence; once all are done, it assigns an unlock quest for the cheapest
 * license or unlockable extension progression not yet unlocked. CompleteQuest notifies every
 * player, pays money and XP, records completion and resets QuestId to None. A change to any of the
 * three networked properties fires a QuestChangedSignal, which QuestProgress listens to. Instance
 * is assigned in Spawned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._checking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;
using Fusion;
using JaldaLor.ShopSimulatorModding.License;
using JaldaLor.ShopSimulatorModding.Progression;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._quest
{
    public class Quests : NetworkBehaviourInStore
    {
        /// <summary>
        /// Assigned in Spawned; callers such as QuestProgress test it before use.
        /// </summary>
        public static Quests Instance { get; private set; }

        /// <summary>
        /// Order of this list is the order in which quests are offered.
        /// </summary>
        [SerializeField] private List<QuestId> questIds;

        /// <summary>
        /// Networked so every peer sees the same current quest; None means no quest is active.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnQuestIdChanged))]
        public QuestId QuestId { get; private set; }

        /// <summary>
        /// Target of the unlock quest. DetermineLicenseOrExtensionProgressionQuestIfAvailable sets
        /// either this or ExtensionProgressionId, and CompleteQuest clears both.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnLicenseIdChanged))]
        public NetworkString<_32> LicenseId { get; private set; }

        [Networked, OnChangedRender(nameof(OnExtensionProgressionIdChanged))] public NetworkString<_32> ExtensionProgressionId { get; private set; }

        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;
        [Inject] private PlayerManager _playerManager;
        [Inject] private CheckingCanvas _checkingCanvas;

        public override void Spawned()
        {
            Instance = this;
        }

        /// <summary>
        /// Fires the change signal once for the current value so listeners sync; only the state
        /// authority starts the selection loop.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnQuestIdChanged();
            if (!HasStateAuthority) return;
            StartCoroutine(CheckForNewQuestPeriodically());
        }

        /// <summary>
        /// Polls every half second until the checking canvas is hidden, waits 2 more seconds, then
        /// checks for a new quest every 2 seconds for as long as the coroutine runs.
        /// </summary>
        IEnumerator CheckForNewQuestPeriodically()
        {
            if (!HasStateAuthority)
                yield break;
            while (!_checkingCanvas.IsHidden())
            {
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForSeconds(2);

            while (true)
            {
                CheckForNewQuest();
                yield return new WaitForSeconds(2);
            }
        }

        /// <summary>
        /// Does nothing while a quest is active or within 5 seconds of the last completion. For
        /// example, a completion at time 10 lets the first poll at or after 15 assign a new quest.
        /// </summary>
        private void CheckForNewQuest()
        {
            if (!HasStateAuthority) return;
            if (QuestId != QuestId.None) return;
            if (Time.time < _lastCompletedQuestTime + 5) return;

            // Assigns the first uncompleted configured quest and returns, so the unlock search
            // runs only after every configured quest is completed.
            foreach (var questId in questIds.Where(questId => !_persistence.HasCompleted(questId)))
            {
                QuestId = questId;
                return;
            }

            DetermineLicenseOrExtensionProgressionQuestIfAvailable();
        }

        /// <summary>
        /// Picks one cheapest target. Licenses are scanned first, and an extension progression
        /// replaces the license only at a strictly lower price. For example, a license and an
        /// extension both at 800 keep the license, while an extension at 700 wins.
        /// </summary>
        private void DetermineLicenseOrExtensionProgressionQuestIfAvailable()
        {
            var nonUnlockedLicenses = contentProvider.GetAllLicenses()
                .Where(l => !_persistence.HasUnlocked(l)).ToList();
            var nonUnlockedAndCanUnlockExtensionProgressions = ExtensionProgressionInStore
                .ExtensionProgressionInStoreByExtensionProgression
                .Where(e => !_persistence.HasUnlocked(e.Key) && e.Key.IsExtensionThatCanBeUnlocked()).Select(e => e.Key)
                .ToList();

            License license = null;
            ExtensionProgression extensionProgression = null;
            var minPrice = int.MaxValue;

            foreach (var l in nonUnlockedLicenses)
            {
                if (l.GetPrice() >= minPrice) continue;
                license = l;
                minPrice = l.GetPrice();
            }

            foreach (var e in nonUnlockedAndCanUnlockExtensionProgressions)
            {
                if (e.GetPrice() >= minPrice) continue;
                license = null;
                extensionProgression = e;
                minPrice = e.GetPrice();
            }

            if (extensionProgression == null && license == null) return;

            if (extensionProgression)
            {
                QuestId = QuestId.UnlockAllLicensesAndExtensionProgressions;
                ExtensionProgressionId = extensionProgression.GetId();
                return;
            }

            if (!license) return;
            QuestId = QuestId.UnlockAllLicensesAndExtensionProgressions;
            LicenseId = license.GetId();
        }

        private float _lastCompletedQuestTime;

        /// <summary>
        /// Acts only on the state authority, for an active quest not already recorded as completed;
        /// reward amounts come from the tables below.
        /// </summary>
        public void CompleteQuest()
        {
            if (!HasStateAuthority) return;
            if (QuestId == QuestId.None) return;
            if (_persistence.HasCompleted(QuestId)) return;

            foreach (var player in _playerManager.GetAllPlayers())
            {
                player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_QuestCompleted(Instance.QuestId);
            }

            Money.Instance.EarnMoney(GetMoneyReward(QuestId));
            ShopLevel.Instance.EarnXp(GetXpReward(QuestId));
            // The unlock quest is not recorded as completed, so it can be assigned again with a
            // new target; its target ids are cleared instead.
            if (QuestId != QuestId.UnlockAllLicensesAndExtensionProgressions) _persistence.Complete(QuestId);
            // Starts the 5-second cooldown checked by CheckForNewQuest.
            _lastCompletedQuestTime = Time.time;

            if (QuestId == QuestId.UnlockAllLicensesAndExtensionProgressions)
            {
                LicenseId = null;
                ExtensionProgressionId = null;
            }

            // Changing QuestId to None triggers OnQuestIdChanged; QuestProgress treats a switch
            // from a real quest to None as a just-completed quest.
            QuestId = QuestId.None;
        }

        /// <summary>
        /// Skipped before initialization; OnInitializeInStore calls it directly once instead.
        /// </summary>
        private void OnQuestIdChanged()
        {
            if (!IsInitialized()) return;
            _signalBus.Fire(new QuestChangedSignal());
        }

        private void OnLicenseIdChanged()
        {
            if (!IsInitialized()) return;
            _signalBus.Fire(new QuestChangedSignal());
        }

        private void OnExtensionProgressionIdChanged()
        {
            if (!IsInitialized()) return;
            _signalBus.Fire(new QuestChangedSignal());
        }

        /// <summary>
        /// Money paid for each quest type; None pays 0, and an unlisted value throws.
        /// </summary>
        public int GetMoneyReward(QuestId questId)
        {
            return questId switch
            {
                QuestId.OrderArticle => 200,
                QuestId.PlaceArticle => 250,
                QuestId.SetPrice => 300,
                QuestId.OpenShop => 200,
                QuestId.ServeCustomer => 500,
                QuestId.BuyLicense => 1000,
                QuestId.PlaceFurniture => 500,
                QuestId.UnlockAllLicensesAndExtensionProgressions => 500,
                QuestId.None => 0,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// XP granted for each quest type; None grants 0, and an unlisted value throws.
        /// </summary>
        public int GetXpReward(QuestId questId)
        {
            return questId switch
            {
                QuestId.OrderArticle => 5,
                QuestId.PlaceArticle => 5,
                QuestId.SetPrice => 5,
                QuestId.OpenShop => 5,
                QuestId.ServeCustomer => 10,
                QuestId.BuyLicense => 10,
                QuestId.PlaceFurniture => 10,
                QuestId.UnlockAllLicensesAndExtensionProgressions => 200,
                QuestId.None => 0,
                _ => throw new ArgumentOutOfRangeException(nameof(questId), questId, null)
            };
        }
    }
}

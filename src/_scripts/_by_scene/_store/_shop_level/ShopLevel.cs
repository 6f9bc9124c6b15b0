/*
 * Tracks the shop's level and the XP earned within it. The state-authority peer owns these values
 * and every peer displays them. On store initialization the authority loads level and XP from
 * persistence. EarnXp then adds XP, rolls over into the next level, saves both values and shows a
 * floating pop-up. Level and ProgressToNextLevel are networked, so their change callbacks update
 * the label, slider, level-up hint and ShopLevelChangedSignal on all peers. _xp is a plain field
 * held only on the authority, so clients see only the progress ratio.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._common;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Timer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Coroutines = Produktivkeller.SimpleCoroutines.Coroutines;

namespace _scripts._by_scene._store._shop_level
{
    public class ShopLevel : NetworkBehaviourInStore
    {
        /// <summary>
        /// One-based: xpPerLevel[Level - 1] is the XP needed to leave this level, so Level must
        /// stay between 1 and xpPerLevel.Count or the lookups throw.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnLevelChanged))]
        public int Level { get; set; }

        [Networked, OnChangedRender(nameof(OnProgressToNextLevelChanged))]
        public float ProgressToNextLevel { get; set; }

        /// <summary>
        /// Entry i is the XP needed to go from level i+1 to level i+2, so the list's count is also
        /// the highest reachable level.
        /// </summary>
        [SerializeField] private List<int> xpPerLevel;

        [SerializeField] private TMP_Text text;
        [SerializeField] private Slider slider;
        [SerializeField] private GameObject popUpOriginal;

        [Inject] private LevelUpHint _levelUpHint;
        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;

        public static ShopLevel Instance { get; private set; }
        /// <summary>
        /// Zero means no level has been seen yet, so the first OnLevelChanged only records the
        /// level and does not show the hint.
        /// </summary>
        private int _previousSeenLevel = 0;
        private int _xp;

        public override void Spawned()
        {
            Instance = this;
        }

        protected override void OnInitializeInStore()
        {
            // Pushes the current networked values into the UI on every peer before the authority
            // overwrites them from persistence.
            OnLevelChanged();
            OnProgressToNextLevelChanged();
            if (HasStateAuthority)
            {
                Level = _persistence.GetLevel();
                _xp = _persistence.GetXpInCurrentLevel();
                UpdateProgress();
            }
        }

        public void EarnXp(int xp)
        {
            if (!HasStateAuthority) return;

            // Example with xpPerLevel [100, 200, 300]: at Level 1 with 80 XP, earning 50 gives 130
            // ≥ 100, so Level becomes 2 with 30 XP and progress is 30/200 = 0.15. Only one level
            // is gained per call, and any surplus beyond the next level's requirement stays in
            // _xp.
            var projectedXp = _xp + xp;
            var maxXpForLevel = xpPerLevel[Level - 1];
            if (projectedXp >= maxXpForLevel && Level < xpPerLevel.Count)
            {
                var overfledXp = projectedXp - maxXpForLevel;
                Level++;
                _xp = overfledXp;
                _scripts._by_scene._store._statistics.Statistics.Instance.TrackShopLevelUp();
                _scripts._by_scene._store._statistics.Statistics.Instance.TrackXp(xp);
            }
            else if (projectedXp >= maxXpForLevel)
            {
                _xp = xpPerLevel[^1];
            }
            else
            {
                _xp += xp;
                _scripts._by_scene._store._statistics.Statistics.Instance.TrackXp(xp);
            }

            // Saved on every call, including the capped case, so persistence matches the values
            // held in memory.
            _persistence.SetLevel(Level);
            _persistence.SetXpInCurrentLevel(_xp);
            CreatePopUp(xp);
            UpdateProgress();
        }
        
        /// <summary>
        /// Clones the pop-up template under the same parent, fills in the localized text with the
        /// XP amount, and over one second slides it 35 units right while fading its alpha from 1 to
        /// 0.
        /// </summary>
        private void CreatePopUp(int xp)
        {
            var popUpGameObject = Instantiate(popUpOriginal, popUpOriginal.transform.parent, true);
            popUpGameObject.SetActive(true);
            var tmpText = popUpGameObject.GetComponent<TMP_Text>();
            tmpText.text = string.Format(LocalizationService.Instance.ResolveLocalizationKey("shop-level.earn-xp-pop-up"), xp);
            var startPosition = popUpGameObject.GetComponent<RectTransform>().anchoredPosition;
            StartCoroutine(
                Coroutines.AsynchronousLerpValue(position =>
                    {
                        popUpGameObject.GetComponent<RectTransform>().anchoredPosition = position;
                    },
                    startPosition,
                    startPosition + Vector2.right * 35,
                    1,
                    MappingFunctionType.EaseOut)
            );

            StartCoroutine(
                Coroutines.AsynchronousLerpValue(alpha =>
                    {
                        popUpGameObject.GetComponent<CanvasGroup>().alpha = alpha;
                    },
                    1,
                    0,
                    1,
                    MappingFunctionType.EaseIn)
            );
        }

        private void UpdateProgress()
        {
            // Float division gives a 0–1 ratio for the slider, e.g. 30 of 200 gives 0.15.
            ProgressToNextLevel = _xp / (float)xpPerLevel[Level - 1];
        }

        private void OnLevelChanged()
        {
            // Returns early while the behaviour has no valid network object, when its networked
            // properties cannot be read.
            if (!Object)
            {
                return;
            }

            if (_previousSeenLevel > 0)
            {
                if (_previousSeenLevel != Level)
                {
                    _levelUpHint.Show();
                }
            }

            _previousSeenLevel = Level;
            text.text = Level.ToString();
            _signalBus.Fire(new ShopLevelChangedSignal());
        }

        private void OnProgressToNextLevelChanged()
        {
            if (!Object)
            {
                return;
            }

            slider.value = ProgressToNextLevel;
        }
    }
}

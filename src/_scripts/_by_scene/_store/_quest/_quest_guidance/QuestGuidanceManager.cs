/*
 * Shows quest pointers that guide the player through the steps of the current quest. StartGuidance
 * builds a list of QuestGuidanceStep for the quest, each with a pointer context, a delay and a
 * completion check. OnUpdate then drives the QuestGuidance: it pauses while a dialog is open or a
 * quest-specific condition holds, feeds in frame time, moves past finished steps, and starts the
 * step's pointer once ShouldShowPointer allows it. Pointers go through
 * WorldSpacePointerTargets.Instance, which must be initialized first. _currentPointerContext
 * records the pointer that is up, so each one is started only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._desk;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._quest._pointers;
using _scripts._by_scene._store._shelf;
using _scripts._tools;
using UnityEngine;
using Zenject;
using PointerContext = _scripts._by_scene._store._quest._pointers.PointerContext;

namespace _scripts._by_scene._store._quest._quest_guidance
{
    public class QuestGuidanceManager : MonoBehaviourInStore
    {
        /// <summary>
        /// Delays handed to QuestGuidance with each step, whose time is fed from Time.deltaTime.
        /// The longer delay is used by the one-step quests, the shorter one by both PlaceArticle
        /// steps.
        /// </summary>
        private const float DelayBeforePointer = 5f;
        private const float DelayMinimumBeforePointer = 1f;

        [Inject] private QuestProgress _questProgress;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private PlayerManager _playerManager;

        private QuestGuidance _activeGuidance;
        /// <summary>
        /// StartGuidance uses this to ignore repeat calls for the same quest, so a running guidance
        /// is not rebuilt.
        /// </summary>
        private QuestId _lastSeenQuestId;

        /// <summary>
        /// None means this manager is not showing a pointer right now.
        /// </summary>
        private PointerContext _currentPointerContext = PointerContext.None;

        private List<Func<bool>> _generalPauseConditions;
        private Func<bool> _questSpecificPauseCondition;
        private bool _isPaused;

        private StationaryActivity _deskInStoreStationaryActivity;
        private Player _localPlayer;

        protected override void OnInitializeInStore()
        {
            // Pause checks that apply to every quest. They are evaluated on every frame while
            // guidance is active.
            _generalPauseConditions = new List<Func<bool>>
            {
                _interactionBlocker.IsAnyDialogVisible
            };
            
            // Expects a DeskInStore with a StationaryActivity in the scene at initialization. The
            // local player is also cached here, so both must exist by then.
            DeskInStore deskInStore = FindObjectOfType<DeskInStore>();
            _deskInStoreStationaryActivity = deskInStore.GetComponent<StationaryActivity>();
            
            _localPlayer = _playerManager.GetLocalPlayer();
        }

        protected override void OnUpdate()
        {
            // Quests without a case in CreateGuidance get null here, so they get no guidance.
            if (_activeGuidance == null || _activeGuidance.IsComplete) return;

            if (ShouldPauseGuidance())
            {
                // The pointer is stopped only on the first paused frame. Later paused frames just
                // return.
                if (!_isPaused)
                {
                    _isPaused = true;
                    StopPointing(_currentPointerContext);
                    _currentPointerContext = PointerContext.None;
                }
                return;
            }

            QuestGuidanceStep currentStep = _activeGuidance.GetCurrentStep();
            
            if (_isPaused)
            {
                // On the first frame after a pause, the guidance's time since the last action is
                // reset before time is fed in again.
                _activeGuidance.ResetTimeSinceLastAction();
                _isPaused = false;
            }
            
            _activeGuidance.UpdateTime(Time.deltaTime);
            
            if (currentStep == null)
                return;

            // When AdvanceIfComplete reports a move, the old pointer is removed and the frame
            // ends. The next step's pointer can start on a later frame.
            if (_activeGuidance.AdvanceIfComplete())
            {
                StopPointing(_currentPointerContext);
                _currentPointerContext = PointerContext.None;
                return;
            }

            if (!_activeGuidance.ShouldShowPointer())
                return;

            // The context is recorded even when the target search finds nothing. In that case no
            // pointer appears, and the search is not retried while this step stays current.
            if (_currentPointerContext == currentStep.TargetContext)
                return;

            StartPointing(currentStep.TargetContext);
            _currentPointerContext = currentStep.TargetContext;
        }

        public void StartGuidance(QuestId questId)
        {
            // A repeated id returns early. A new id replaces the guidance, removes the current
            // pointer and picks that quest's pause condition.
            if (questId == _lastSeenQuestId)
                return;

            _lastSeenQuestId = questId;
            _activeGuidance = CreateGuidance(questId);
            StopPointing(_currentPointerContext);
            _currentPointerContext = PointerContext.None;
            _questSpecificPauseCondition = GetQuestSpecificPauseCondition(questId);
        }

        private Func<bool> GetQuestSpecificPauseCondition(QuestId questId)
        {
            if (questId == QuestId.OrderArticle)
            {
                // The desk pointer pauses while the local player is using the desk.
                return IsUserOrderingArticle;
            }
            
            return null;
        }

        private bool ShouldPauseGuidance()
        {
            // && binds tighter than ||, so the quest-specific condition is checked only when it is
            // set and no general condition holds. Any stops at the first general condition that
            // returns true.
            return _generalPauseConditions.Select(
                condition => condition()
            ).Any(
                shouldBePaused => shouldBePaused
            ) || _questSpecificPauseCondition != null && _questSpecificPauseCondition();
        }

        private void StartPointing(PointerContext context)
        {
            // Every handled context is stopped first, so at most one of them is shown at a time.
            DeactivateAllPointers();

            switch (context)
            {
                case PointerContext.Desk:
                    WorldSpacePointerTargets.Instance.PointAtDesk(context);
                    break;
                
                case PointerContext.FilledArticleBoxInStore:
                    WorldSpacePointerTargets.Instance.PointAtFilledArticleBoxInStore(context);
                    break;
                
                case PointerContext.ShelfCompartmentQuest:
                    WorldSpacePointerTargets.Instance.PointAtShelfCompartmentForQuest(context);
                    break;
                
                case PointerContext.PriceLabel:
                    WorldSpacePointerTargets.Instance.PointAtPriceLabel(context);
                    break;
                
                case PointerContext.EntrySign:
                    WorldSpacePointerTargets.Instance.PointAtEntrySign(context);
                    break;
                
                // Contexts without a case, such as ShelfCompartment, only log a warning, and no
                // pointer appears.
                default:
                    Debug.LogWarning($"Unhandled pointer context: {context}");
                    break;
            }
        }
        
        private void DeactivateAllPointers()
        {
            WorldSpacePointerTargets.Instance.StopPointing(PointerContext.Desk);
            WorldSpacePointerTargets.Instance.StopPointing(PointerContext.FilledArticleBoxInStore);
            WorldSpacePointerTargets.Instance.StopPointing(PointerContext.ShelfCompartmentQuest);
            WorldSpacePointerTargets.Instance.StopPointing(PointerContext.PriceLabel);
            WorldSpacePointerTargets.Instance.StopPointing(PointerContext.EntrySign);
        }

        private void StopPointing(PointerContext context)
        {
            WorldSpacePointerTargets.Instance.StopPointing(context);
        }

        private QuestGuidance CreateGuidance(QuestId questId)
        {
            switch (questId)
            {
                case QuestId.OrderArticle:
                    return new QuestGuidance(new List<QuestGuidanceStep>
                    {
                        new QuestGuidanceStep(
                            PointerContext.Desk,
                            DelayBeforePointer,
                            RequiredArticlesHaveBeenOrdered
                        ),
                    });
                
                // Two steps: point at a filled box until the local player carries one, then at a
                // fitting shelf compartment until the PlaceArticle quest is done.
                case QuestId.PlaceArticle:
                    return new QuestGuidance(new List<QuestGuidanceStep>
                    {
                        new QuestGuidanceStep(
                            PointerContext.FilledArticleBoxInStore,
                            DelayMinimumBeforePointer,
                            IsUserCarryingFilledBox
                        ),
                        new QuestGuidanceStep(
                            PointerContext.ShelfCompartmentQuest,
                            DelayMinimumBeforePointer,
                            ArticlesHaveBeenPlacedIntoShelf
                        )
                    });
                
                case QuestId.SetPrice:
                    return new QuestGuidance(new List<QuestGuidanceStep>
                    {
                        new QuestGuidanceStep(
                            PointerContext.PriceLabel,
                            DelayBeforePointer,
                            PriceHasBeenSet
                        ),
                    });
                
                case QuestId.OpenShop:
                    return new QuestGuidance(new List<QuestGuidanceStep>
                    {
                        new QuestGuidanceStep(
                            PointerContext.EntrySign,
                            DelayBeforePointer,
                            ShopWasOpened
                        ),
                    });
                
                default: return null;
            }
        }
        
        private bool RequiredArticlesHaveBeenOrdered()
        {
            return _questProgress.QuestIsCompleted(QuestId.OrderArticle);
        }
        
        private bool PriceHasBeenSet()
        {
            return _questProgress.QuestIsCompleted(QuestId.SetPrice);
        }
        
        private bool ShopWasOpened()
        {
            return _questProgress.QuestIsCompleted(QuestId.OpenShop);
        }

        private bool IsUserOrderingArticle()
        {
            return _deskInStoreStationaryActivity.IsBeingDoneByPlayer(_localPlayer);
        }
        
        private bool IsUserCarryingFilledBox()
        {
            // Same search WorldSpacePointerTargets uses to find the carried article: any box that
            // holds articles and whose carry activity belongs to the local player.
            List<ArticleBoxInStore> articleBoxes = FindObjectsOfType<ArticleBoxInStore>().ToList();

            foreach (ArticleBoxInStore articleBox in articleBoxes)
            {
                if (articleBox.ArticleInStoreList.Count > 0)
                {
                    ArticleBoxCarryActivity articleBoxCarryActivity = articleBox.GetComponentInChildren<ArticleBoxCarryActivity>();
                    
                    if (articleBoxCarryActivity != null && articleBoxCarryActivity.IsLocalPlayer())
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        
        private bool ArticlesHaveBeenPlacedIntoShelf()
        {
            return _questProgress.QuestIsCompleted(QuestId.PlaceArticle);
        }
    }
}

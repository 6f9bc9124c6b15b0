/*
 * Manages a horizontally scrolling strip of license category entries inside the computer's license
 * application. On initialization the state authority spawns one networked entry per category and
 * hands the first one to the license application as the current selection. Each update while that
 * application is open, the scroll position eases toward a target fraction, and left/right menu
 * input from the interacting local player is sent as RPCs. Those RPCs use the wrap-around
 * navigation methods here. ScrollLeft, ScrollRight and ScrollTo only change the target, and the
 * easing in OnUpdate does the actual movement.
 */
using System.Collections.Generic;
using System.Linq;
using Fusion;
using UnityEngine.UI;
using _scripts._by_scene._common._networking;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._computer;
using _scripts._by_scene._store._computer._common;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._tools;
using JaldaLor.ShopSimulatorModding.License;
using UnityEngine;
using Zenject;
using ContentProvider = _scripts._by_scene._store._article.ContentProvider;
using System;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Transform_Handling;

namespace _scripts._by_scene._store._computer._licenses_application._license_category_selection
{
    public class LicenseCategorySelection : NetworkBehaviourInStore
    {
        [SerializeField] private GameObject licenseCategorySelectionEntryPrefab;

        [SerializeField] private ScrollRect scrollRect;
        
        [SerializeField] private LicenseApplication licenseApplication;
        
        [SerializeField] private MultiplayerInteractionTarget multiplayerInteractionTarget;

        [SerializeField] private RectTransform content;

        [SerializeField] private List<GameObject> scrollButtons;
        
        [SerializeField] private Computer computer;
        
        [Inject] private ContentProvider _contentProvider;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private FusionCore _fusionCore;

        /// <summary>
        /// Target normalized horizontal scroll position, clamped to 0..1, toward which OnUpdate
        /// eases the scroll rect.
        /// </summary>
        private float _scrollRectHorizontalPercentage;

        /// <summary>
        /// Filled only on the state authority. On other peers it stays null, so the navigation
        /// methods return null there.
        /// </summary>
        private List<LicenseCategorySelectionEntry> _licenseCategorySelectionEntries;

        protected override void OnInitializeInStore()
        {
            // Clears existing children on every peer before the authority check.
            ChildDeleter.DeleteAllChildren(transform);
            
            // Only the state authority spawns entries. The spawned network objects reach other
            // peers through replication.
            if (!Object.HasStateAuthority) return;

            _licenseCategorySelectionEntries = new List<LicenseCategorySelectionEntry>();

            var allCategories = _contentProvider.GetAllLicenseCategories();

            for (var i = 0; i < allCategories.Count; i++)
            {
                // Only the first category, index 0, is selected after spawning.
                var isFirst = i == 0;
                SpawnLicenseCategorySelectionEntry(allCategories[i].id, isFirst);
            }
        }

        private void SpawnLicenseCategorySelectionEntry(string licenseCategoryId, bool selectAfterSpawn = false)
        {
             // The owner and category id are set in onBeforeSpawned, so they are part of the
             // entry's state when it spawns.
             var spawned = Runner.Spawn(licenseCategorySelectionEntryPrefab, onBeforeSpawned: (_, o) =>
            {
                o.GetComponent<LicenseCategorySelectionEntry>().LicenseCategorySelection = this;
                o.GetComponent<LicenseCategorySelectionEntry>().LicenseCategoryId = licenseCategoryId;
            });
             
             _licenseCategorySelectionEntries.Add(spawned.GetComponent<LicenseCategorySelectionEntry>());

             if (selectAfterSpawn)
             {
                 licenseApplication.LicenseCategorySelectionEntry = spawned.GetComponent<LicenseCategorySelectionEntry>();
             }
        }

        protected override void OnUpdate()
        {
            // Scrolling, visuals and input all pause while the computer shows another application.
            if(computer.ComputerApplicationId != ComputerApplicationId.License) return;
                
            // The interpolation factor is deltaTime times 10, so at 100 frames per second it is
            // 0.1 and each frame covers about a tenth of the remaining distance.
            scrollRect.horizontalNormalizedPosition =
                Mathf.Lerp(scrollRect.horizontalNormalizedPosition, _scrollRectHorizontalPercentage,
                    Time.deltaTime * 10.0f);

            UpdateVisualsDependingOnContent();

            // Dialogs and common scene elements block input only. The scroll easing and the
            // visuals above still run.
            if (_interactionBlocker.IsAnyDialogVisible() || _interactionBlocker.IsAnyCommonSceneElementVisible()) return;
            // Only the player holding the interaction target, and only while the last used input
            // type is UI, can switch categories.
            if (multiplayerInteractionTarget.PlayerRef != _fusionCore.LocalPlayerRef ||
                _inputService.LastUsedInputType != InputType.UI) return;

            if (_inputService.GetButtonDown(Produktivkeller.SimpleInput.Action.MenuLeft))
            {
                _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectPreviousCategory(this, licenseApplication);
            }
            
            if (_inputService.GetButtonDown(Produktivkeller.SimpleInput.Action.MenuRight))
            {
                _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectNextCategory(this, licenseApplication);
            }
        }

        private void UpdateVisualsDependingOnContent()
        {
            // The scroll buttons appear only for gamepad input and only when the content has a
            // positive width.
            scrollButtons.ForEach(b => b.SetActive((_inputService.LastUsedInputType == InputType.Gamepad && content.sizeDelta.x > 0.0f)));

            // The scroll rect is narrowed by 200 units for UI input or wide content, and otherwise
            // fills its parent.
            if (_inputService.LastUsedInputType == InputType.UI || content.sizeDelta.x > 0.0f)
            {
                scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(-200.0f,0.0f);
            }
            else
            {
                scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(0.0f,0.0f);
            }
        }

        public void ScrollLeft()
        {
            // The step is max(400, width) / 400, which is always at least 1. Starting anywhere in
            // 0..1, the clamp therefore lands on 0. For example, a width of 800 gives a step of 2.
            _scrollRectHorizontalPercentage -= Mathf.Max(400.0f,content.sizeDelta.x) / 400.0f;
            _scrollRectHorizontalPercentage = Mathf.Clamp01(_scrollRectHorizontalPercentage);
        }

        public void ScrollRight()
        {
            // For the same reason, the clamp here lands on 1.
            _scrollRectHorizontalPercentage += Mathf.Max(400.0f,content.sizeDelta.x) / 400.0f;
            _scrollRectHorizontalPercentage = Mathf.Clamp01(_scrollRectHorizontalPercentage);
        }

        public LicenseCategorySelectionEntry GetFirstElement()
        {
            // Returns null on peers where the list was never filled, and when no entries exist.
            if (_licenseCategorySelectionEntries == null || _licenseCategorySelectionEntries.Count == 0) return null;
            return _licenseCategorySelectionEntries[0];
        }
        
        public LicenseCategorySelectionEntry GetPreviousElement(LicenseCategorySelectionEntry licenseCategorySelectionEntry)
        {
            if (_licenseCategorySelectionEntries == null || _licenseCategorySelectionEntries.Count == 0 ||
                !_licenseCategorySelectionEntries.Contains(licenseCategorySelectionEntry)) return null;
            // Wraps around, so with 4 entries the one before index 0 is (0 - 1 + 4) % 4 = 3.
            var previousIndex = (_licenseCategorySelectionEntries.IndexOf(licenseCategorySelectionEntry) - 1 +
                                 _licenseCategorySelectionEntries.Count) %
                                _licenseCategorySelectionEntries.Count;
            return _licenseCategorySelectionEntries[previousIndex];
        }
        
        public LicenseCategorySelectionEntry GetNextElement(LicenseCategorySelectionEntry licenseCategorySelectionEntry)
        {
            if (_licenseCategorySelectionEntries == null || _licenseCategorySelectionEntries.Count == 0 ||
                !_licenseCategorySelectionEntries.Contains(licenseCategorySelectionEntry)) return null;
            // Wraps around, so with 4 entries the one after index 3 is (3 + 1) % 4 = 0.
            var nextIndex = (_licenseCategorySelectionEntries.IndexOf(licenseCategorySelectionEntry) + 1) %
                            _licenseCategorySelectionEntries.Count;
            return _licenseCategorySelectionEntries[nextIndex];
        }

        public void DeselectAllImmediate()
        {
            // Uses the child hierarchy rather than the authority-only list, so it also works on
            // the other peers.
            GetComponentsInChildren<LicenseCategorySelectionEntry>()
                .ToList()
                .ForEach(s => s.DeselectImmediate());
        }

        public void ScrollTo(LicenseCategorySelectionEntry licenseCategorySelectionEntry)
        {
            // Returns without changing the target when the local player holds the interaction
            // target and is using a gamepad.
            if (multiplayerInteractionTarget.PlayerRef == _fusionCore.LocalPlayerRef && _inputService.LastUsedInputType == InputType.Gamepad) return;
            var allLicenseCategorySelectionEntries = GetComponentsInChildren<LicenseCategorySelectionEntry>().ToList();
            if(!allLicenseCategorySelectionEntries.Contains(licenseCategorySelectionEntry)) return;
            // The target is the entry's index divided by count minus one. For example, index 2 of
            // 5 gives 0.5. A single entry gives 0, which avoids dividing by zero.
            var percentage = allLicenseCategorySelectionEntries.Count > 1
                ? (float)allLicenseCategorySelectionEntries.IndexOf(licenseCategorySelectionEntry) / (float)(allLicenseCategorySelectionEntries.Count - 1)
                : 0.0f;
            _scrollRectHorizontalPercentage = percentage;
        }
    }
}

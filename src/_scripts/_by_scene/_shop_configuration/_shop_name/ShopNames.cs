/*
 * Builds the shop name suggestions from a serialized key list, one ShopName per key and without
 * spacers, leaving nothing selected. On every frame with controller input, the scroll view eases
 * toward the active name. Each frame the configurationStep is marked completed or not depending
 * only on whether a name is selected. UiNext and UiPrevious work only with controller input, when
 * nothing blocks interaction and the panel is fully visible. Switching away from the controller
 * clears the selection.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Transform_Handling;
using Produktivkeller.SimpleUiKit.Core.Select;
using _scripts._tools;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._shop_configuration._shop_name
{
    public class ShopNames : SingleSelect, IAdaptToDifferentInputTypes
    {
        /// <summary>
        /// List order sets display order and selection indices.
        /// </summary>
        [SerializeField] private List<string> shopNameKeys;
        [SerializeField] private float scrollSpeed;

        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private ConfigurationStepPanel configurationStepPanel;
        [SerializeField] private ConfigurationStep configurationStep;
        [SerializeField] private ShopName shopNamePrefab;

        [Inject] private DiContainer _diContainer;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;

        protected override void Start()
        {
            base.Start();

            ClearSelectables();
            ChildDeleter.DeleteAllChildren(transform);

            foreach (var shopNameKey in shopNameKeys)
            {
                CreateShopName(shopNameKey);
            }

            DeselectAllImmediate();
        }

        private void Update()
        {
            if (_inputService.LastUsedInputType == InputType.InputDevice)
            {
                var index = (float) GetActiveIndex();
                var numberOfElements = (float) GetCount();
                // With 4 names and index 3 active, the target is 3 / 3 = 1, the far right of the
                // scroll range.
                var newPosition = index / (numberOfElements - 1);

                scrollRect.horizontalNormalizedPosition = Mathf.Lerp(
                    scrollRect.horizontalNormalizedPosition,
                    newPosition,
                    Time.deltaTime * scrollSpeed
                );
            }

            CheckForCompletion();

            // Unlike Logos, this also refuses navigation unless the last input came from a
            // controller.
            if (_interactionBlocker.IsAnyCommonSceneElementVisible() || !configurationStepPanel.IsCompletelyVisible() ||
                _inputService.LastUsedInputType != InputType.InputDevice)
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.UiNext))
            {
                SelectNext();

                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.UiPrevious))
            {
                SelectPrevious();

                return;
            }
        }

        private void CheckForCompletion()
        {
            // An index of -1 means nothing is selected, so the step is marked not completed.
            if (GetActiveIndex() != -1)
            {
                configurationStep.MarkAsCompleted();

                return;
            }

            configurationStep.MarkAsNotCompleted();
        }

        private void CreateShopName(string shopNameKey)
        {
            var shopName = _diContainer.InstantiatePrefabForComponent<ShopName>(shopNamePrefab, transform);

            shopName.Apply(shopNameKey);

            RegisterSelectable(shopName);
        }

        public void OnInputTypeChanged(InputType inputType)
        {
            // When input leaves the controller, the selection is cleared. On the next frame
            // CheckForCompletion then marks the step not completed.
            if (inputType != InputType.InputDevice)
            {
                DeselectAllImmediate();
            }
        }
    }
}

/*
 * Builds the logo picker on start. It removes existing children and selectables, then adds a
 * spacer, one Logo per ShopLogo asset, and a closing spacer, and leaves nothing selected. On every
 * frame with controller input, the scroll view eases toward the active logo. The step counts as
 * completed while any logo is selected. UiNext and UiPrevious move the selection only when no
 * common scene element is visible and the panel is fully visible.
 */
using _scripts._tools;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Scriptable_Objects;
using Produktivkeller.SimpleTools.Transform_Handling;
using Produktivkeller.SimpleUiKit.Core.Select;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._shop_configuration._logo
{
    public class Logos : SingleSelect
    {
        [SerializeField] private float scrollSpeed;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private ConfigurationStepPanel configurationStepPanel;
        [SerializeField] private ConfigurationStep configurationStep;
        [SerializeField] private GameObject spacingPrefab;
        [SerializeField] private Logo logoPrefab;

        [Inject] private DiContainer _diContainer;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;

        protected override void Start()
        {
            base.Start();

            // Registered selectables are cleared together with the child objects, so no stale
            // entries point at destroyed logos.
            ClearSelectables();
            ChildDeleter.DeleteAllChildren(transform);

            // Spacers are never registered as selectables, so active indices and GetCount cover
            // the logos only.
            CreateSpacing();

            foreach (var shopLogo in ScriptableObjectProvider.GetAll<ShopLogo>())
            {
                CreateLogo(shopLogo);
            }

            CreateSpacing();

            DeselectAllImmediate();
        }

        private void Update()
        {
            if (_inputService.LastUsedInputType == InputType.InputDevice)
            {
                var index = (float) GetActiveIndex();
                var numberOfElements = (float) GetCount();
                // With 5 logos and index 2 active, the target is 2 / 4 = 0.5, the middle of the
                // scroll range. With nothing selected, index -1 gives a negative target.
                var newPosition = index / (numberOfElements - 1);

                // The Lerp factor makes the scroll ease in. With a scrollSpeed of 5 at 60 fps,
                // each frame covers about 8% of the remaining distance.
                scrollRect.horizontalNormalizedPosition = Mathf.Lerp(
                    scrollRect.horizontalNormalizedPosition,
                    newPosition,
                    Time.deltaTime * scrollSpeed
                );
            }

            // Completion is updated before the blocking check, so it stays current even while
            // input is blocked.
            CheckForCompletion();

            if (_interactionBlocker.IsAnyCommonSceneElementVisible() || !configurationStepPanel.IsCompletelyVisible())
            {
                return;
            }

            // The returns allow at most one selection move per frame.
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
            if (GetActiveIndex() != -1)
            {
                configurationStep.MarkAsCompleted();

                return;
            }

            configurationStep.MarkAsNotCompleted();
        }

        private void CreateSpacing()
        {
            // Instantiating through the DiContainer lets any [Inject] fields on the prefab be
            // filled.
            _diContainer.InstantiatePrefab(spacingPrefab, transform);
        }

        private void CreateLogo(ShopLogo shopLogo)
        {
            var logo = _diContainer.InstantiatePrefabForComponent<Logo>(logoPrefab, transform);

            logo.Apply(shopLogo);

            RegisterSelectable(logo);
        }
    }
}

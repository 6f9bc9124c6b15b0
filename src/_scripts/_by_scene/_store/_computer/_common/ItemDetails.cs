/*
 * Base for detail panels that belong to one computer application and one list container. Each
 * update it calls EvaluateInput only when all of these hold: the computer shows this panel's
 * application, the local player is the interaction target, no common scene element or dialog is
 * blocking, and the canvas group is fully visible. Select highlights one item and can scroll the
 * list to it.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._tools;
using Produktivkeller.SimpleInput;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._computer._common
{
    public abstract class ItemDetails : NetworkBehaviourInStore
    {
        [SerializeField] private ComputerApplicationId computerApplicationId;
        [SerializeField] private MultiplayerInteractionTarget multiplayerInteractionTarget;
        [SerializeField] private ContainerForItems containerForItems;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private Computer computer;

        [SerializeField] private CanvasGroup canvasGroup;

        [Inject] private FusionCore _fusionCore;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;

        private IItem _item;
        
        protected void Select(IItem item)
        {
            containerForItems.DeselectAllImmediate();
            // The select sound plays only when the item changes and the local player is the one
            // interacting, so re-selecting an item or a selection made by another player stays
            // silent.
            item.Select(_item != item && multiplayerInteractionTarget.PlayerRef == _fusionCore.LocalPlayerRef);
            _item = item;

            // The list scrolls to the item when another player is interacting or the last input
            // came from a gamepad; otherwise the scroll position is left as it is.
            if (multiplayerInteractionTarget.PlayerRef != _fusionCore.LocalPlayerRef ||
                _inputService.LastUsedInputType == InputType.Gamepad)
            {
                var count = containerForItems.GetCount();
                // Maps the index to the range 0 to 1 and flips it so that index 0 is at the top.
                // For example, index 2 of 5 gives 0.5 and a scroll position of 0.5, while index 0
                // gives 1. A list of one item uses 0, which avoids dividing by zero.
                var normalizedIndex = count > 1 ? containerForItems.GetIndex(item) / (float)(count - 1) : 0f;
                scrollRect.verticalNormalizedPosition = 1 - normalizedIndex;
            }
        }

        protected void DeselectAllImmediate()
        {
            containerForItems.DeselectAllImmediate();
        }

        protected override void OnUpdate()
        {
            if (computer.ComputerApplicationId != computerApplicationId)
            {
                return;
            }
            
            if (multiplayerInteractionTarget.PlayerRef != _fusionCore.LocalPlayerRef)
            {
                return;
            }
            
            if (_interactionBlocker.IsAnyCommonSceneElementVisible())
            {
                return;
            }
            
            if (_interactionBlocker.IsAnyDialogVisible())
            {
                return;
            }

            // Input is skipped while the canvas group is not fully opaque.
            if (!Mathf.Approximately(canvasGroup.alpha, 1f))
            {
                return;
            }

            EvaluateInput();
        }

        protected virtual void EvaluateInput()
        {
        }
    }
}

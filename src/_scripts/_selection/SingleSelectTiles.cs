/*
 * Single-selection list driven by menu up, down and select input. It picks its first available
 * entry immediately on Start and ignores input unless its own SimpleUiElement is fully visible and
 * the menu canvas is hidden.
 */
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._selection
{
    public class SingleSelectTiles : SingleSelect
    {
        [Inject] private InputService _inputService;
        [Inject] private MenuCanvas _menuCanvas;
        
        private SimpleUiElement _simpleUiElement;
        
        protected override void Start()
        {
            base.Start();
            // A SimpleUiElement is required on this GameObject; Update and FadeOutToLeft use it
            // without a null check.
            _simpleUiElement = GetComponent<SimpleUiElement>();
            SelectImmediateFirstAvailable();
        }

        private void Update()
        {
            if (!_simpleUiElement.IsCompletelyVisible() || !_menuCanvas.IsHidden())
            {
                return;
            }
            
            // The else-if chain handles at most one action per frame, with Down checked before Up
            // and Up before Select.
            if (_inputService.GetButtonDown(RewiredConsts.Action.MenuDown))
            {
                SelectNext();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.MenuUp))
            {
                SelectPrevious();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.MenuSelect))
            {
                InvokeSelectable();
            }
        }

        public void FadeOutToLeft()
        {
            _simpleUiElement.FadeOutToLeft();
        }
    }
}

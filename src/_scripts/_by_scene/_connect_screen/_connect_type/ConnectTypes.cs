/*
 * Controller-driven selection among ConnectTypeSelectable entries. After base.Start, it caches its
 * SimpleUiElement and selects the first available entry. Each frame, while the element is fully
 * visible and no menu is open, one directional or invoke action is handled. Moves go to the
 * neighbour indices stored on the currently selected entry.
 */
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen._connect_type
{
    public class ConnectTypes : SingleSelect
    {
        [Inject] private InputService _inputService;
        [Inject] private MenuCanvas _menuCanvas;
        private SimpleUiElement _simpleUiElement;

        protected override void Start()
        {
            base.Start();
            _simpleUiElement = GetComponent<SimpleUiElement>();
            // This must follow base.Start and the GetComponent call: selection relies on the base
            // setup, and Update uses _simpleUiElement.
            base.SelectImmediateFirstAvailable();
        }

        private void Update()
        {
            if (!_simpleUiElement.IsCompletelyVisible() || !_menuCanvas.IsHidden())
            {
                return;
            }

            // The cast assumes every selectable in this group is a ConnectTypeSelectable. Any
            // other type throws InvalidCastException here.
            var connectTypeSelectable = (ConnectTypeSelectable)GetCurrent();
            if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenDisasterBandRight))
            {
                // Each branch returns, so only one action is handled per frame, in the order
                // right, left, up, down, invoke.
                Select(connectTypeSelectable.indexToSelectToRight, true);
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenDisasterBandLeft))
            {
                Select(connectTypeSelectable.indexToSelectToLeft, true);
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenDisasterBandUp))
            {
                // An up or down neighbour of -1 means there is none: the press is consumed and the
                // selection stays put.
                if (connectTypeSelectable.indexToSelectToUp != -1)
                {
                    Select(connectTypeSelectable.indexToSelectToUp, true);
                }

                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenDisasterBandDown))
            {
                if (connectTypeSelectable.indexToSelectToDown != -1)
                {
                    Select(connectTypeSelectable.indexToSelectToDown, true);
                }

                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenDisasterBandInvoke))
            {
                InvokeSelectable();
            }
        }

        public void FadeOutToLeft()
        {
            _simpleUiElement.FadeOutToLeft();
        }

        public void Show()
        {
            _simpleUiElement.FadeInFromLeft();
            
        }
    }
}

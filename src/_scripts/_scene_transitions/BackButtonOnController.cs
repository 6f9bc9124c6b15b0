/*
 * Lets the controller Cancel action trigger the injected BackButton, but only while the
 * surrounding UI element is fully visible and no menu, loading screen or console is showing.
 */
using _scripts._tools;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._scene_transitions
{
    public class BackButtonOnController : MonoBehaviour
    {
        [Inject] private InputService _inputService;
        [Inject] private BackButton _backButton;
        [Inject] private InteractionBlocker _interactionBlocker;
        
        private SimpleUiElement _simpleUiElement;

        private void Start()
        {
            _simpleUiElement = GetComponentInParent<SimpleUiElement>();
        }
        
        private void Update()
        {
            // Without a parent SimpleUiElement this check is skipped, so Cancel works regardless
            // of fade state; dialogs are not consulted here.
            if (_simpleUiElement && !_simpleUiElement.IsCompletelyVisible()) return;
            if (_interactionBlocker.IsAnyCommonSceneElementVisible()) return;
            if (_inputService.GetButtonDown(RewiredConsts.Action.Cancel))
            {
                _backButton.Back();
            }
        }
    }
}

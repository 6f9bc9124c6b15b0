/*
 * Lets the player using the computer edit the store's name and accent color. Launching fills the
 * input field and color picker from the current brand, and edits are sent as RPCs through the
 * local player's PlayerStoreNameRPC component. The input field's background image is shown only
 * while the keyboard was the last used input type.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._brand;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._computer._store_application
{
    public class StoreApplication : ComputerApplication, IAdaptToDifferentInputTypes, ColorPicker.IInputCondition
    {
        [SerializeField] private MultiplayerInteractionTarget multiplayerInteractionTarget;
        [SerializeField] private TMP_InputField inputField;
        [SerializeField] private ColorPicker.ColorPicker colorPicker;

        [Inject] private PlayerManager _playerManager;
        [Inject] private InputService _inputService;
        [Inject] private FusionCore _fusionCore;

        /// <summary>
        /// Set by the first OnColorChanged call, which is swallowed without sending anything; every
        /// later call is forwarded.
        /// </summary>
        private bool _wasColorSetOnce;

        protected override void OnLaunch()
        {
            if (!BrandInStore.Instance)
                return;

            inputField.text = BrandInStore.Instance.GetShopName();
            colorPicker.SelectedColor = BrandInStore.Instance.GetAccentColor();
        }

        protected override void OnInitializeInStore()
        {
            UpdateBackgroundImage();
        }

        public void OnStoreNameChanged(string storeName)
        {
            if (!StoreInjector.Instance)
                return;

            // If injection has not reached this object yet, it is injected on demand before the
            // player manager is used.
            if (!_playerManager)
                StoreInjector.Instance.Inject(gameObject);

            _playerManager.GetLocalPlayer().GetComponent<PlayerStoreNameRPC>().RPC_ChangeStoreName(storeName);
        }

        public void OnColorChanged(Color color)
        {
            if (!_wasColorSetOnce)
            {
                _wasColorSetOnce = true;

                return;
            }

            if (!StoreInjector.Instance)
                return;

            if (!_playerManager)
                StoreInjector.Instance.Inject(gameObject);

            _playerManager.GetLocalPlayer().GetComponent<PlayerStoreNameRPC>().RPC_ChangeAccentColor(color);
        }

        public void OnInputTypeChanged(InputType inputType)
        {
            UpdateBackgroundImage();
        }

        private void UpdateBackgroundImage()
        {
            // Before initialization the injected input service may not be there yet.
            if (!IsInitialized())
                return;

            inputField.GetComponent<Image>().enabled = _inputService.LastUsedInputType == InputType.Keyboard;
        }

        /// <summary>
        /// Color picker input is evaluated only when the local player is the one using the
        /// interaction target and this application is fully visible, that is, its alpha is 1 as set
        /// by Launch.
        /// </summary>
        public bool ShouldEvaluateInput()
        {
            if (!_fusionCore ||
                !multiplayerInteractionTarget ||
                !multiplayerInteractionTarget.Object)
                return false;

            if (_fusionCore.LocalPlayerRef != multiplayerInteractionTarget.PlayerRef)
                return false;

            return Mathf.Approximately(GetComponent<CanvasGroup>().alpha, 1);
        }
    }
}

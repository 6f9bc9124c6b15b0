/*
 * Drives the cash register's change display and its drawer. Each frame it compares the register's
 * state and the customer's cash with the last values it saw. On a difference it opens or closes
 * the registered drawer, plays the matching sound and refreshes the texts. The networked Change
 * value holds what the player has counted out so far. Changes to it and to the currency also
 * refresh the texts, and HasCorrectChange compares it with the target computed there. The drawer
 * only moves after RegisterDrawer has been called.
 */
using _scripts._by_scene._store._common;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using JaldaLor.ShopSimulatorModding.Cash_Register.Change;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._cash_register
{
    public class ChangeScreen : NetworkBehaviourInStore
    {
        [SerializeField] private TMPro.TMP_Text receivedText;
        [SerializeField] private TMPro.TMP_Text totalText;
        [SerializeField] private TMPro.TMP_Text targetChangeText;
        [SerializeField] private TMPro.TMP_Text currentChangeText;
        [SerializeField] private CashRegisterInStore cashRegisterInStore;

        /// <summary>
        /// Networked amount counted out so far. Any change to it re-renders the texts through
        /// OnChangeChanged.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnChangeChanged))] public int Change { get; set; }
        
        [Inject] private SignalBus _signalBus;
        private int _lastCashOfCustomer;
        private RegisterState _lastRegisterState;
        private int _correctChange;
        private ChangeDrawer _changeDrawer;
        private bool _isOpen;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<_custom_settings._currency.CurrencyChangedSignal>(OnCurrencyChanged);
            ShowWithCorrectValuesOrHide();
        }

        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            _signalBus?.TryUnsubscribe<_custom_settings._currency.CurrencyChangedSignal>(OnCurrencyChanged);
        }

        private void OnCurrencyChanged()
        {
            UpdateText();
        }

        protected override void OnUpdate()
        {
            // Skips frames until both this object and the register are spawned on the network,
            // because their networked properties are read below.
            if (!Object || !cashRegisterInStore || !cashRegisterInStore.Object)
            {
                return;
            }
            
            // Refreshing only on a difference keeps the open and close sounds from replaying every
            // frame.
            if (cashRegisterInStore.RegisterState != _lastRegisterState || cashRegisterInStore.CashOfCustomer != _lastCashOfCustomer)
            {
                ShowWithCorrectValuesOrHide();
                // These are stored after the refresh, so ShowWithCorrectValuesOrHide still sees
                // the previous state and plays the close sound only when leaving GiveChange.
                _lastRegisterState = cashRegisterInStore.RegisterState;
                _lastCashOfCustomer = cashRegisterInStore.CashOfCustomer;
            }
        }

        private void ShowWithCorrectValuesOrHide()
        {
            _isOpen = cashRegisterInStore.RegisterState == RegisterState.GiveChange;

            if (_changeDrawer)
            {
                // Passing true includes inactive children, so texts that were hidden earlier can
                // be switched back on.
                foreach (var text in _changeDrawer.GetComponentsInChildren<TMPro.TMP_Text>(true))
                {
                    text.gameObject.SetActive(_isOpen);
                }
    
                _changeDrawer.transform.position = _isOpen ? _changeDrawer.GetOpenPosition().position : _changeDrawer.GetClosedPosition().position;

                if (_isOpen)
                {
                    SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Cash Register/Open", transform.position, true);
                }
                else if (_lastRegisterState == RegisterState.GiveChange)
                {
                    SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Cash Register/Close", transform.position, true);
                }
            }

            UpdateText();
        }

        private void UpdateText()
        {
            // While the drawer is closed, all four fields show a dash and the target change is not
            // recomputed.
            if (!_isOpen)
            {
	            receivedText.text = "-";
	            totalText.text = "-";
	            targetChangeText.text = "-";
	            currentChangeText.text = "-";
	            return;
            }
            
            receivedText.text = _money.Money.Instance.Format(cashRegisterInStore.CashOfCustomer);
            totalText.text = _money.Money.Instance.Format(cashRegisterInStore.GetTotalForScannedArticlesOfCurrentCustomer());
            // Example: customer cash of 2000 against a total of 1350 gives a target of 650.
            _correctChange = cashRegisterInStore.CashOfCustomer - cashRegisterInStore.GetTotalForScannedArticlesOfCurrentCustomer();
            targetChangeText.text = _money.Money.Instance.Format(_correctChange);
            // The current amount is coloured by whether it matches the target, and it is shown
            // next to that target.
            var currentChangeString = _common.ColorText.Color(_money.Money.Instance.Format(Change), HasCorrectChange());
            currentChangeText.text = currentChangeString + " / " + _money.Money.Instance.Format(_correctChange);
        }

        private void OnChangeChanged()
        {
            UpdateText();
        }

        public bool HasCorrectChange()
        {
            // Compares against the target from the last UpdateText run while the drawer was open.
            return Change == _correctChange;
        }

        public void RegisterDrawer(ChangeDrawer changeDrawer)
        {
            _changeDrawer = changeDrawer;
        }
    }
}

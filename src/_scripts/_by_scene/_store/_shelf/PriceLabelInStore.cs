/*
 * Drives a shelf price label that shows an article's count, localized name, icon and formatted
 * price. It redraws when Apply passes a new article and count, when the currency changes, and once
 * on store initialization. It subscribes to currency changes on initialization and unsubscribes on
 * despawn. It also resizes its box collider to match the last used input type.
 */
using _scripts._custom_settings._currency;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._pricing;
using Fusion;
using Produktivkeller.SimpleInput;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using static _scripts._by_scene._store._article.IdParsingExtensionMethods;

namespace _scripts._by_scene._store._shelf
{
    public class PriceLabelInStore : NetworkBehaviourInStore, IAdaptToDifferentInputTypes
    {
        [SerializeField] private TMPro.TMP_Text countAndArticleName;
        [SerializeField] private TMPro.TMP_Text count;
        [SerializeField] private TMPro.TMP_Text price;

        [SerializeField] private Image iconImage;

        /// <summary>
        /// Mouse and keyboard get a 0.33 by 0.2 collider face; the gamepad size below is square at
        /// 0.33 by 0.33, and the depth of both is 0.01.
        /// </summary>
        [SerializeField] private Vector3 boxColliderSizeForMouseAndKeyboard = new Vector3(0.33f, 0.2f, 0.01f);
        [SerializeField] private Vector3 boxColliderSizeForController = new Vector3(0.33f, 0.33f, 0.01f);

        [Inject] private ContentLocalization _contentLocalization;
        [Inject] private SignalBus _signalBus;
        [Inject] private InputService _inputService;

        private Article _article;
        private int _count;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<CurrencyChangedSignal>(OnCurrencyChanged);

            UpdateVisuals();
            OnInputTypeChanged(_inputService.LastUsedInputType);
        }


        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            // The null-conditional call and TryUnsubscribe let despawn run even when the signal
            // bus was never injected or no subscription was made.
            _signalBus?.TryUnsubscribe<CurrencyChangedSignal>(OnCurrencyChanged);
        }

        private void OnCurrencyChanged()
        {
            UpdateVisuals();
        }

        /// <summary>
        /// The caller supplies the count, for example the current length of the compartment's
        /// article list, and the label redraws at once.
        /// </summary>
        public void Apply(int count, Article article)
        {
            _article = article;
            _count = count;
            UpdateVisuals();
        }

        private void UpdateVisuals()
        {
            // With no article, or before store initialization, the price shows "-" and the
            // count, name and icon are cleared.
            if (_article == null || !IsInitialized())
            {
                price.text = "-";
                count.text = "";
                countAndArticleName.text = "";
                iconImage.gameObject.SetActive(false);
                return;
            }

            var articleName = _contentLocalization.ResolveShopItemName(_article);
            count.text = $"{_count}x";
            countAndArticleName.text = $"{_count}x\n{articleName}";

            // Unity's implicit bool conversion makes a null sprite false. With an icon, the icon
            // and the short "3x" text show; without one, the two-line "3x" plus name text shows
            // instead.
            var icon = _article.GetIcon();
            iconImage.sprite = icon;
            iconImage.gameObject.SetActive(icon);
            count.gameObject.SetActive(icon);
            countAndArticleName.gameObject.SetActive(!icon);

            // The price is read only when Pricing has a price for this article's byte id;
            // otherwise the label shows "-".
            if (Pricing.Instance.HasPriceSet(_article.GetId().ToArticleByteId()))
            {
                price.text = Money.Instance.Format(Pricing.Instance.GetPriceFor(_article.GetId().ToArticleByteId()));
            }

            else
            {
                price.text = "-";
            }
        }

        public void SetActive
        (
            bool isActive
        )
        {
            gameObject.SetActive(isActive);
        }


        public void OnInputTypeChanged(InputType inputType)
        {
            var targetSize = inputType == InputType.Gamepad ? boxColliderSizeForController : boxColliderSizeForMouseAndKeyboard;
            var box = GetComponent<BoxCollider>();
            // Each call adds a random offset of length at most 0.001 to the chosen size, so
            // repeated calls give slightly different sizes.
            box.size = targetSize + Random.insideUnitSphere * 0.001f;
        }
    }
}

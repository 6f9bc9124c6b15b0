/*
 * Shows one networked row of the shop list: an article or a furniture item, with brand, name,
 * price of the day, icon and a "new" pill. The networked ids, container and IsNew each have a
 * change handler. Initialization calls all four handlers once, then subscribes to price and
 * seen-item signals, and OnDestroy removes those subscriptions. Setting an id resolves the
 * content, recomputes IsNew on the authority and redraws the row. Clicks go to the local player's
 * PlayerShopRPC. Select and DeselectImmediate run the ISelectEffect components on this object,
 * which are collected the first time either is called.
 */
using System.Collections.Generic;
using System.Linq;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Scripts.Exceptions;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Furniture;
using JaldaLor.ShopSimulatorModding.Shop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._price_fluctuation;
using _scripts._save_system;
using TMPro;

namespace _scripts._by_scene._store._computer._shop_application
{
    public class ShopItem : NetworkBehaviourInStore, IPointerDownHandler, IItem, ILocalized
    {
        [SerializeField]
        private TMP_Text brandText;
        [SerializeField]
        private TMP_Text nameText;
        [SerializeField]
        private TMP_Text priceText;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private GameObject newPill;
        
        /// <summary>
        /// An empty or whitespace id means the row is not of that kind, and the handler does
        /// nothing.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnArticleIdChanged))]
        public NetworkString<_128> ArticleId { get; set; }
        [Networked, OnChangedRender(nameof(OnFurnitureIdChanged))]
        public NetworkString<_128> FurnitureId { get; set; }
        [Networked, OnChangedRender(nameof(OnShopContainerForShopItemsChanged))]
        public ContainerForShopItems ContainerForShopItems { get; set; }
        [Networked, OnChangedRender(nameof(OnIsNewChanged))]
        private NetworkBool IsNew { get; set; }
        
        [Inject(Optional = true)]
        private FusionCore _fusionCore;
        [Inject]
        private SignalBus _signalBus;
        [Inject]
        private Persistence _persistence;
        
        /// <summary>
        /// _shopItem points to whichever of _article or _furniture was resolved last, and UpdateUi
        /// reads it.
        /// </summary>
        private Article _article;
        private Furniture _furniture;
        private IShopItem _shopItem;
        private List<ISelectEffect> _selectEffects;

        NetworkObject IItem.Object => Object;

        GameObject ILocalized.gameObject => gameObject;

        protected override void OnInitializeInStore()
        {
            OnArticleIdChanged();
            OnFurnitureIdChanged();
            OnShopContainerForShopItemsChanged();
            OnIsNewChanged();
            
            _signalBus.Subscribe<PurchasePricesChangedSignal>(UpdateUi);
            _signalBus.Subscribe<MarketPricesChangedSignal>(UpdateUi);
            _signalBus.Subscribe<AlreadySeenShopItemsChangedSignal>(CheckIfIsNew);
        }

        private void OnIsNewChanged()
        {
            newPill.gameObject.SetActive(IsNew);
        }
        
        /// <summary>
        /// Only the authority writes IsNew; if both ids were set, the furniture result wins because
        /// it is checked second.
        /// </summary>
        private void CheckIfIsNew()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            if (_article)
            {
                IsNew = !_persistence.HasAlreadySeenShopItem(_article.GetId());
            }
            
            if (_furniture)
            {
                IsNew = !_persistence.HasAlreadySeenShopItem(_furniture.GetId());
            }
        }
        
        /// <summary>
        /// Effects are gathered once, and the non-null list marks that this has already been done.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_selectEffects != null)
            {
                return;
            }
            
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        private void OnDestroy()
        {
            _signalBus.TryUnsubscribe<PurchasePricesChangedSignal>(UpdateUi);
            _signalBus.TryUnsubscribe<MarketPricesChangedSignal>(UpdateUi);
            _signalBus.TryUnsubscribe<AlreadySeenShopItemsChangedSignal>(CheckIfIsNew);
        }
        
        private void OnArticleIdChanged()
        {
            if (string.IsNullOrWhiteSpace(ArticleId.Value))
            {
                return;
            }

            // Resolving the id, checking IsNew and redrawing happen in this order, because
            // UpdateUi needs _article or _shopItem to be set.
            _article = contentProvider.GetArticle(ArticleId.Value);
            _shopItem = _article;
            
            CheckIfIsNew();
            UpdateUi();
        }
        
        private void OnFurnitureIdChanged()
        {
            if (string.IsNullOrWhiteSpace(FurnitureId.Value))
            {
                return;
            }
            
            _furniture = contentProvider.GetFurniture(FurnitureId.Value);
            _shopItem = _furniture;
            
            CheckIfIsNew();
            UpdateUi();
        }
        
        private void OnShopContainerForShopItemsChanged()
        {
            // Reparents this row's UI transform under the networked container, so a row spawned
            // elsewhere appears inside the list.
            MoveToNewParent.MoveUiElement(transform, ContainerForShopItems);
        }
        
        private void UpdateUi()
        {
            if (!IsInitialized())
            {
                return;
            }
            
            if (!_article && !_furniture)
            {
                return;
            }

            // Signals can arrive after this object or its NetworkObject is gone, so the redraw
            // stops then.
            if (!gameObject || !Object)
            {
                return;
            }

            ShopItemBrand shopItemBrand = _shopItem.GetShopItemBrand();
            if (shopItemBrand)
            {
                // A row with a brand is 134 units tall to fit the brand line, and a row without
                // one is 100; in the else branch the brand text is only cleared.
                GetComponent<RectTransform>().sizeDelta = new Vector2(500, 134);
                brandText.gameObject.SetActive(true);
                
                brandText.text = contentLocalization.ResolveShopItemBrandName(shopItemBrand);
            }
            else
            {
                GetComponent<RectTransform>().sizeDelta = new Vector2(500, 100);
                brandText.text = "";
            }

            nameText.text = contentLocalization.ResolveShopItemName(_shopItem);
            int corePrice = _shopItem.GetPricePerBox();
            int dailyPrice = DailyPriceChanges.Instance.GetPricePerBox(_shopItem);
            string priceTextText = Money.Instance.Format(dailyPrice);
            // The price is colored only when the price of the day differs; for example, a core
            // price of 1000 and a daily price of 800 give isSale true.
            if (corePrice != dailyPrice)
            {
                bool isSale = dailyPrice < corePrice;
                
                priceTextText = ColorText.Color(priceTextText, isSale);
            }
            priceText.text = priceTextText;
            
            Sprite icon = _shopItem.GetIcon();
            iconImage.sprite = icon;
            // The icon object is hidden when GetIcon returns no sprite.
            iconImage.gameObject.SetActive(icon);
        }
        
        public IShopItem GetShopItem()
        {
            return _shopItem;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Selection goes through an RPC with the parent ShopApplication, so it is not applied
            // only on this peer.
            _fusionCore
                .LocalPlayer
                .GetComponent<PlayerShopRPC>()
                .RPC_SelectShopItem(GetComponentInParent<ShopApplication>(), this);
        }

        /// <summary>
        /// Sound is on by default; the select effects run whether or not it plays.
        /// </summary>
        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();

            _selectEffects.ForEach(s => s.Select());
            
            if (withSound)
            {
                SoundAccess
                    .GetInstance()
                    .PlayOneShot2D("/SFX/Shop/Desk In Store/Select Selectable");
            }
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();

            _selectEffects.ForEach(s => s.DeselectImmediate());
        }
        
        public void OnLanguageHasChanged()
        {
            // The row is redrawn so the brand and item names use the new language.
            UpdateUi();
        }
    }
}

/*
 * Holds the shop data of one article in serialized fields and hands it out through getters that
 * satisfy IShopItem and IOverride. No setters exist, so the values stay as the inspector set them.
 * The item type is fixed to ShopItemType.Article, and the box price is the only value computed
 * rather than stored.
 */
using System.Collections.Generic;
using JaldaLor.ShopSimulatorModding.Override;
using JaldaLor.ShopSimulatorModding.Shelf;
using JaldaLor.ShopSimulatorModding.Shop;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Article
{
    public class Article : MonoBehaviour, IShopItem, IOverride
    {
        [SerializeField] private string id;
        [SerializeField] private int overridePriority;
        [SerializeField] private Sprite icon;
        [SerializeField] private ShopItemBrand shopItemBrand;

        // Prices in cents: the purchase price of one unit and the usual selling price on the market.
        [SerializeField] private int price;
        [SerializeField] private int marketPrice;
        /// <summary>
        /// Units in one delivery box; GetPricePerBox multiplies the unit price by it.
        /// </summary>
        [SerializeField] private int amountInBox;
        [SerializeField] private ArticleSize articleSize;
        [SerializeField] private ShelfType shelfType;
        [SerializeField] private bool availableAtStart;
        [SerializeField] private int soldCountForAutomaticRestocking;

        public string GetId()
        {
            return id;
        }

        public int GetOverridePriority()
        {
            return overridePriority;
        }

        public Sprite GetIcon()
        {
            return icon;
        }

        public ShopItemBrand GetShopItemBrand()
        {
            return shopItemBrand;
        }

        public ShopItemType GetShopItemType()
        {
            return ShopItemType.Article;
        }

        /// <summary>
        /// Returns the same stored price as GetPricePerUnit.
        /// </summary>
        public int GetPrice()
        {
            return price;
        }

        public int GetPricePerUnit()
        {
            return price;
        }

        /// <summary>
        /// Example: a price of 250 and 12 in a box give 3000 cents. The int product wraps instead
        /// of failing if it grows past int.MaxValue, unless the build checks arithmetic.
        /// </summary>
        public int GetPricePerBox()
        {
            return price * amountInBox;
        }

        public int GetMarketPrice()
        {
            return marketPrice;
        }

        public int GetAmountInBox()
        {
            return amountInBox;
        }

        public ArticleSize GetArticleSize()
        {
            return articleSize;
        }

        public ShelfType GetShelfType()
        {
            return shelfType;
        }

        public bool IsAvailableAtStart()
        {
            return availableAtStart;
        }

        public int GetSoldCountForAutomaticRestocking()
        {
            return soldCountForAutomaticRestocking;
        }
    }
}

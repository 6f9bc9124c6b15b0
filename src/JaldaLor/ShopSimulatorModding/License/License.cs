/*
 * A ScriptableObject asset for one license: its id and price, the articles and furniture it
 * covers, and the counters and per-id tallies that the shop's progress is measured against. The
 * asset holds data only. Every getter returns its serialized field as is, and lists and
 * dictionaries come back by reference, so a caller that edits them edits the asset in memory.
 * ContainsShopItem is the one method that computes anything: it matches ids to tell whether an
 * item belongs to this license.
 */
using System.Collections.Generic;
using System.Linq;
using Bewildered;
using JaldaLor.ShopSimulatorModding.Shop;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.License
{
    public class License : ScriptableObject
    {
        [SerializeField] private string id;
        [SerializeField] private int price;
        [SerializeField] private List<Article.Article> articleList;
        [SerializeField] private List<Furniture.Furniture> furnitureList;

        // Requirements for unlocking; money values in cents.
        [SerializeField] private int requiredShopLevel;
        [SerializeField] private int requiredMinimumDay;
        [SerializeField] private int requiredServedCustomers;
        [SerializeField] private int requiredIncome;
        [SerializeField] private int requiredCardPayments;
        [SerializeField] private int requiredCashPayments;
        [SerializeField] private int requiredChangeGiven;
        [SerializeField] private int requiredAdvertisementEarnings;
        [SerializeField] private int requiredScannedArticles;
        [SerializeField] private UDictionary<string, int> requiredFurniture;
        [SerializeField] private UDictionary<string, int> requiredSoldArticles;

        public string GetId()
        {
            return id;
        }

        public int GetPrice()
        {
            return price;
        }

        public List<Article.Article> GetArticleList()
        {
            return articleList;
        }

        public List<Furniture.Furniture> GetFurnitureList()
        {
            return furnitureList;
        }

        public bool ContainsShopItem(IShopItem shopItem)
        {
            // Matches by GetId string equality, not by object identity, so a different asset with
            // the same id also counts. Articles are checked first, and the furniture list only
            // when no article matches. Example: an item whose id appears only in furnitureList
            // gets false from the first Any and true from the second.
            return articleList.Any(a => a.GetId() == shopItem.GetId()) || furnitureList.Any(f => f.GetId() == shopItem.GetId());
        }

        public int GetRequiredShopLevel()
        {
            return requiredShopLevel;
        }

        public int GetRequiredMinimumDay()
        {
            return requiredMinimumDay;
        }

        public int GetRequiredServedCustomers()
        {
            return requiredServedCustomers;
        }

        public int GetRequiredIncome()
        {
            return requiredIncome;
        }

        public int GetRequiredCardPayments()
        {
            return requiredCardPayments;
        }

        public int GetRequiredCashPayments()
        {
            return requiredCashPayments;
        }

        public int GetRequiredChangeGiven()
        {
            return requiredChangeGiven;
        }

        public int GetRequiredAdvertisementEarnings()
        {
            return requiredAdvertisementEarnings;
        }

        public int GetRequiredScannedArticles()
        {
            return requiredScannedArticles;
        }

        // Furniture id to the number of pieces that must stand in the shop.
        public UDictionary<string, int> GetRequiredFurniture()
        {
            return requiredFurniture;
        }

        // Article id to the number of units that must have been sold.
        public UDictionary<string, int> GetRequiredSoldArticles()
        {
            return requiredSoldArticles;
        }
    }
}

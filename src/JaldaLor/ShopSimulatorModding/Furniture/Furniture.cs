/*
 * Describes a piece of furniture as an IShopItem: id, price in cents, icon, brand, availability at
 * start, and its daily power, delivery and disposal costs. Where IShopItem asks for box and shelf
 * data, it answers with fixed values: one piece per box and no shelf type. The box price is the
 * only computed value.
 */
using JaldaLor.ShopSimulatorModding.Shelf;
using JaldaLor.ShopSimulatorModding.Shop;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Furniture
{
    public class Furniture : MonoBehaviour, IShopItem
    {
        /// <summary>
        /// Unlike the other fields, id and priceInCents are public, so any code can write them
        /// directly and not just the inspector.
        /// </summary>
        public string id;
        public int priceInCents;
        [SerializeField] private Sprite icon;
        [SerializeField] private ShopItemBrand shopItemBrand;
        [SerializeField] private bool availableAtStart;
        [SerializeField] private int dailyPowerCost;
        [SerializeField] private int deliveryCost;
        [SerializeField] private int disposalCost;
        [SerializeField] private bool constructibleSurface;

        public string GetId()
        {
            return id;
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
            return ShopItemType.Furniture;
        }

        public int GetPricePerUnit()
        {
            return priceInCents;
        }

        public int GetPricePerBox()
        {
            // Always equals priceInCents because GetAmountInBox returns 1: a price of 4999 gives a
            // box price of 4999.
            return priceInCents * GetAmountInBox();
        }

        // A furniture box holds one piece.
        public int GetAmountInBox()
        {
            return 1;
        }

        // Furniture stands on the floor, not on a shelf.
        public ShelfType GetShelfType()
        {
            // Code reading the shelf type of an IShopItem gets null for furniture and must check
            // for it.
            return null;
        }

        public bool IsAvailableAtStart()
        {
            return availableAtStart;
        }

        public int GetDailyPowerCost()
        {
            return dailyPowerCost;
        }

        public int GetDeliveryCost()
        {
            return deliveryCost;
        }

        public int GetDisposalCost()
        {
            return disposalCost;
        }

        public bool IsConstructibleSurface()
        {
            return constructibleSurface;
        }
    }
}

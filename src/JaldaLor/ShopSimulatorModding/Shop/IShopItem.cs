/*
 * What every shop item, article or furniture, exposes: id, icon, type, brand, unit and box prices,
 * box size, shelf type and start availability.
 */
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shop
{
    public interface IShopItem
    {
        string GetId();

        Sprite GetIcon();

        ShopItemType GetShopItemType();

        ShopItemBrand GetShopItemBrand();

        int GetPricePerUnit();

        int GetPricePerBox();

        int GetAmountInBox();

        ShelfType GetShelfType();

        bool IsAvailableAtStart();
    }
}

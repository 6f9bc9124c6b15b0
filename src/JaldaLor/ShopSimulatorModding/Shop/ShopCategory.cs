using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shop
{
    public class ShopCategory : ScriptableObject
    {
        public string id;
        public Sprite icon;
        public List<Article.Article> articles;
        public List<Furniture.Furniture> furniture;

        // The articles first, then the furniture, in the order of the lists.
        public List<IShopItem> ShopItems
        {
            get { return articles.Cast<IShopItem>().Concat(furniture).ToList(); }
        }
    }
}

/*
 * A MonoBehaviour for one shelf compartment that ties together its shelf type, its price label,
 * its customer sockets and one socket object for each article size. Callers read the supported
 * sizes with GetArticleSizes and then fetch the matching socket object with GetArticleSockets.
 * Both methods rely on the same dictionary's keys.
 */
using System.Collections.Generic;
using Bewildered;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class ShelfCompartment : MonoBehaviour
    {
        [SerializeField] private ShelfType shelfType;
        [SerializeField] private PriceLabel priceLabel;
        [SerializeField] private CustomerSockets customerSockets;

        // The object holding the ArticleSockets for each size of article the compartment takes.
        [SerializeField] private UDictionary<ArticleSize, GameObject> articleSockets;

        public ShelfType GetShelfType()
        {
            return shelfType;
        }

        public PriceLabel GetPriceLabel()
        {
            return priceLabel;
        }

        public CustomerSockets GetCustomerSockets()
        {
            return customerSockets;
        }

        public List<ArticleSize> GetArticleSizes()
        {
            // Copies the keys into a new list, so changing that list leaves the dictionary
            // unchanged.
            return new List<ArticleSize>(articleSockets.Keys);
        }

        public GameObject GetArticleSockets(ArticleSize articleSize)
        {
            // Looks the size up directly with no check; the sizes from GetArticleSizes are exactly
            // the keys it holds.
            return articleSockets[articleSize];
        }
    }
}

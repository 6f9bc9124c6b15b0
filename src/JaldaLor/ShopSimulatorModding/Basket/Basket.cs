using System.Collections.Generic;
using Bewildered;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Basket
{
    public class Basket : MonoBehaviour
    {
        // The object holding the ArticleSockets for each size of article the basket takes.
        [SerializeField] private UDictionary<ArticleSize, GameObject> articleSockets;

        public List<ArticleSize> GetArticleSizes()
        {
            return new List<ArticleSize>(articleSockets.Keys);
        }

        public GameObject GetArticleSockets(ArticleSize articleSize)
        {
            return articleSockets[articleSize];
        }
    }
}

/*
 * Holds a box's own article size, the article sizes it accepts, its delivery and disposal costs
 * and its socket object, all set in the inspector. SupportsArticleSize is the one method that does
 * more than return a field.
 */
using System.Collections.Generic;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Box
{
    public class ArticleBox : MonoBehaviour, IBox
    {
        [SerializeField] private ArticleSize articleSize;
        [SerializeField] private List<ArticleSize> supportedArticleSizes;
        [SerializeField] private bool playerMustOpenBeforeUse;
        [SerializeField] private int deliveryCost;
        [SerializeField] private int disposalCost;
        [SerializeField] private GameObject articleSockets;

        public ArticleSize GetArticleSize()
        {
            return articleSize;
        }

        /// <summary>
        /// Matches the same ArticleSize asset, not an equal id: two assets with the id "small"
        /// still differ. An empty list accepts no size.
        /// </summary>
        public bool SupportsArticleSize(ArticleSize size)
        {
            return supportedArticleSizes.Contains(size);
        }

        public bool GetPlayerMustOpenBeforeUse()
        {
            return playerMustOpenBeforeUse;
        }

        public int GetDeliveryCost()
        {
            return deliveryCost;
        }

        public int GetDisposalCost()
        {
            return disposalCost;
        }

        public GameObject GetArticleSockets()
        {
            return articleSockets;
        }
    }
}

using System.Linq;
using _scripts._by_scene._store._article;
using Fusion;
using JaldaLor.ShopSimulatorModding.Box;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;

namespace _scripts._by_scene._store._delivery._article_box
{
    public class ArticleBoxSockets : _common.NetworkBehaviourInStore
    {
        private ArticleBox? _articleBox;
        private System.Collections.Generic.List<ArticleSocket>? _articleSocketList;
        
        /// <summary>
        /// Zero until ApplyArticleBox runs.
        /// </summary>
        public int GetSize() => _articleSocketList?.Count ?? 0;

        public void ApplyArticleBox(ArticleBox articleBox)
        {
            this._articleBox = articleBox;
            var sockets = _articleBox.GetArticleSockets();
            // Sockets are found under the box's socket root, and their order defines the positions
            // in the box.
            _articleSocketList = sockets.GetComponentsInChildren<ArticleSocket>().ToList();
        }

        public void PutArticleIntoSocket(_article.ArticleInStore articleInStore, int positionInBox)
        {
            if(_articleSocketList == null) return;
            
            var article = contentProvider.GetArticle(articleInStore.ArticleByteId.ToArticleStringId());
            
            // An article whose size the box does not support is left where it is.
            if(!_articleBox.SupportsArticleSize(article.GetArticleSize())) return;
            
            var articleTransform = articleInStore.transform;
            // After reparenting, the local transform is reset so the article sits exactly on the
            // socket at unit scale.
            articleTransform.SetParent(_articleSocketList[positionInBox].transform);
            articleTransform.localPosition = Vector3.zero;
            articleTransform.localScale = Vector3.one;
            articleTransform.localRotation = Quaternion.identity;
        }

        public Transform? GetSocket(int positionInBox) => _articleSocketList?[positionInBox].transform;
    }
}

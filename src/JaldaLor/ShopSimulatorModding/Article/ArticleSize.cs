using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Article
{
    /// <summary>
    /// ArticleBox.SupportsArticleSize matches sizes by asset instance, not by id.
    /// </summary>
    public class ArticleSize : ScriptableObject
    {
        public string id;
    }
}

using _scripts._by_scene._store._article;
using _scripts._by_scene._store._shelf;

namespace _scripts._by_scene._store._delivery._article_box
{
    public partial class ArticleBoxCarryActivity
    {
        /// <summary>
        /// An article can go from the compartment back into the carried box when the compartment
        /// holds one, the box has room, the box is empty or holds the same article, and the box
        /// fits the article's size.
        /// </summary>
        private bool CanTakeArticleFromShelfCompartment(ShelfCompartmentInStore shelfCompartmentInStore)
        {
            var box = GetBox<ArticleBoxInStore>();
            if (shelfCompartmentInStore.IsEmpty() || box.IsFull()) return false;
            if (!box.IsEmpty() && box.ArticleByteId != shelfCompartmentInStore.ArticleByteId) return false;

            var article = contentProvider.GetArticle(shelfCompartmentInStore.ArticleByteId.ToArticleStringId());
            return article && box.SupportsArticleSize(article);
        }
    }
}

/*
 * Holds one constant, 25 articles, for the S size.
 */
namespace _scripts._by_scene._store._delivery
{
    public abstract class ArticleCountInBoxBySize
    {
        public const int SIZE_S = 25;
    }
}

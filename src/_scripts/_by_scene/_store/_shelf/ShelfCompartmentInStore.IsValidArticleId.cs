using _scripts._by_scene._store._article;

namespace _scripts._by_scene._store._shelf
{
    public partial class ShelfCompartmentInStore
    {
        /// <summary>
        /// Whether the byte id names a loaded article; 0 (no article set) never does.
        /// </summary>
        private static bool IsValidArticleId(byte articleByteId)
        {
            return articleByteId.IsValidArticleId();
        }
    }
}

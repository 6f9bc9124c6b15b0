namespace JaldaLor.ShopSimulatorModding.Article
{
    public enum ArticleSize
    {
    }
}

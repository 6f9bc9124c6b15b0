using System;

namespace JaldaLor.ShopSimulatorModding.Article
{
    [Serializable]
    public class ArticleSounds
    {
    }
}

using System;

namespace JaldaLor.ShopSimulatorModding.Shop
{
    [Serializable]
    public class ShopCategory
    {
    }
}

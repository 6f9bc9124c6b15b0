using System;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    [Serializable]
    public class ShelfType
    {
    }
}

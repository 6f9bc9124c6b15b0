using System;

namespace JaldaLor.ShopSimulatorModding.Localization
{
    [Serializable]
    public class LocalizedString
    {
    }
}

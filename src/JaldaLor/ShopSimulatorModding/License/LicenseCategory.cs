using System;

namespace JaldaLor.ShopSimulatorModding.License
{
    [Serializable]
    public class LicenseCategory
    {
    }
}

using System;

namespace JaldaLor.ShopSimulatorModding.Cash_Register
{
    [Serializable]
    public class FirstCustomerPosition
    {
    }
}

using System;

namespace JaldaLor.ShopSimulatorModding.Loans
{
    [Serializable]
    public class Loan
    {
    }
}

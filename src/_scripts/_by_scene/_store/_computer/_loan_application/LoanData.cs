/*
 * Holds the networked state of one loan so that peers share it: its terms, whether it has been
 * taken, its start day and its remaining payments, plus checks for whether it can still be
 * offered.
 */
using _scripts._by_scene._store._shop_level;
using Fusion;

namespace _scripts._by_scene._store._computer._loan_application
{
    public struct LoanData: INetworkStruct
    {
        public NetworkBool LoanHasBeenTaken;
    
        public NetworkString<_128> LoanId;
        public int RequiredShopLevel;
        public int InterestRateInPercent;
        public int AmountInCents;
        public int StartDay;
        public int RemainingPayments;
    
        public bool LoanIsAlreadyActive()
        {
            return LoanHasBeenTaken;
        }

        public bool ShopLevelIsSufficient()
        {
            return ShopLevel.Instance.Level >= RequiredShopLevel;
        }
    
        public bool IsAvailable()
        {
            // A loan is available only if it is not taken and the shop level reaches the
            // requirement; RequiredShopLevel 3 passes at level 3 and fails at level 2.
            return !LoanIsAlreadyActive() && ShopLevelIsSufficient();
        }
    }
}

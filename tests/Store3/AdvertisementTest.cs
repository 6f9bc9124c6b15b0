/*
 * Checks that a placed poster turns customers into money. An advertising license is made in memory
 * and unlocked in the save. The poster is bought, unboxed and placed. A minute of opening follows,
 * and then the day's advertisement earnings must match the rise in money.
 */
using System.Reflection;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._statistics;
using JaldaLor.ShopSimulatorModding.License;
using Tests.Store2;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>Advertising: a placed poster earns money for every customer that it convinces.</summary>
    public class AdvertisementTest : OfficeTest
    {
        [Fact]
        public void APlacedPosterEarnsForTheCustomersThatItConvinces()
        {
            var advertising = ScriptableObject.CreateInstance<License>();
            // The license's id is a private field, so it is set by reflection before Unlock stores
            // the license in the save.
            typeof(License).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(advertising, "advertisement-1");
            EnterSavedStore(saved =>
            {
                // 20000 cents is 200.00 $, enough for the poster.
                saved.SetMoneyInCents(20000);
                saved.Unlock(advertising);
            });
            SitAtDesk();
            Type("click Shop App", "click Furniture", "click Poster",
                "click Buy", "wait 2");
            StandUp();
            Type("look Furniture Box(Clone)", "press InteractWithComputerPrimary", "press Toggle_Cash_Register",
                "press Rotate_Building_Clockwise", "press Rotate_Building_Clockwise", "press Rotate_Building_Clockwise", "press Rotate_Building_Clockwise",
                "look Floor Spot A", "press Start_Building_Mode_Confirm", "wait 1");
            Assert.Single(Object.FindObjectsOfType<AdvertisementInStore>());
            // Read after placing, so the poster's price is not part of the comparison.
            int cents = Money.Instance.Cents;

            OpenShop();
            Type("wait 60");

            int earned = Statistics.Instance.GetDailyStatisticsSnapshot().AdvertisementEarnings;
            Assert.True(earned >= 100, "earned " + earned);
            // The money rises by exactly the earnings, so nothing else changed it during the
            // minute.
            Assert.Equal(cents + earned, Money.Instance.Cents);
        }
    }
}

/*
 * Checks unlocking the storage room in the Construction app. It takes its 400.00 $ price,
 * activates the room, drops it from the construction list and adds its rent to the day's invoice.
 * A store with too little money keeps the room inactive and listed.
 */
using System.Linq;
using JaldaLor.ShopSimulatorModding.Progression;
using UnityEngine;
using Xunit;

namespace Tests.Store2
{
    public class ExtensionTest : OfficeTest
    {
        /// <summary>
        /// Passing true also finds inactive objects, which the locked room is.
        /// </summary>
        private static GameObject StorageRoom() => Object.FindObjectsOfType<ExtensionProgression>(true).Single(e => e.GetId() == "storage-room").gameObject;

        [Fact]
        public void AnUnlockedExtensionTakesItsPriceIsBuiltAndItsRentIsInvoiced()
        {
            EnterSavedStore(saved => { saved.SetDay(5); saved.SetMinutesSinceMidnight(8 * 60 + 59); saved.SetMoneyInCents(200000); });
            Assert.False(StorageRoom().activeSelf);
            SitAtDesk();
            Type("click Construction App", "press SelectNext");
            Assert.Contains("Extension Name: Storage room", Shown());
            Assert.Contains("Extension Price: 400.00 $", Shown());
            Type("click Unlock Extension", "wait 2");
            // 2000.00 $ less the 400.00 $ price.
            Assert.Contains("Money Text: 1600.00 $", Shown());
            Assert.True(StorageRoom().activeSelf);
            Assert.DoesNotContain("Construction Item Name: Storage room", Shown());

            // Today's rent: five days of the start area and the storage room's first day (1.50 $).
            StandUp();
            OpenShop();
            Type("wait 3");
            SitAtDesk();
            Type("click Invoices App", "press GoToNext");
            Type("click Pay Invoice", "wait 2");
            // 995 cents for the start area plus 150 for the room make 1145 cents, taken from
            // 160000.
            Assert.Equal(160000 - 1145, MoneyShown());
        }

        [Fact]
        public void AnExtensionIsNotUnlockedWithoutItsPrice()
        {
            // The empty edit keeps the save's 50.00 $, below the 400.00 $ price.
            EnterSavedStore(saved => { });
            SitAtDesk();
            Type("click Construction App", "press SelectNext", "click Unlock Extension", "wait 2");
            Assert.Contains("Money Text: 50.00 $", Shown());
            Assert.False(StorageRoom().activeSelf);
            Assert.Contains("Construction Item Name: Storage room", Shown());
        }
    }
}

/*
 * Checks that the store application's name field starts with the shop's name, and that typing a
 * new name and clicking a colour renames the shop and sets its accent colour.
 */
using _scripts._by_scene._store._brand;
using Host;
using TMPro;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>Rebranding the shop in the desk computer's store application.</summary>
    public class RebrandTest : StoreTest
    {
        [Fact]
        public void TheStoreApplicationRenamesTheShopAndChangesItsColour()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 2", "click Store App");
            Assert.Equal(ShopName, Commands.Find("Store Name Input Field").GetComponent<TMP_InputField>().text);

            Type("type Store Name Input Field Jolly Grocer", "click Store Color - Green");

            Assert.Contains("Shop Name: Jolly Grocer", Shown());
            // The Green colour button gives the accent (0.1, 0.6, 0.2).
            Assert.Equal(new Color(0.1f, 0.6f, 0.2f), BrandInStore.Instance.GetAccentColor());
        }
    }
}

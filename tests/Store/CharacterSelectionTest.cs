/*
 * Enters the store with no employee chosen, clicks Next then Confirm, and checks that the player
 * plays employee-2 and that the choice prompt is gone.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._employee;
using UnityEngine;
using Xunit;

namespace Tests.Store
{
    public class CharacterSelectionTest : StoreTest
    {
        private static string EmployeeOfPlayer() =>
            Object.FindObjectOfType<Player>().GetComponentInChildren<EmployeeInStore>().EmployeeId.Value;

        [Fact]
        public void ConfirmingPlaysTheChosenEmployee()
        {
            EnterStore(selectCharacter: false);

            Type("click Next", "click Confirm");

            Assert.Equal("employee-2", EmployeeOfPlayer());
            Assert.DoesNotContain("Choose your employee", Shown());
        }
    }
}

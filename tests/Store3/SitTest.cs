/*
 * Checks that interacting with the staff chair seats the local player and stops their movement.
 * While seated, the chair holds the player's reference and the player is close to it. Standing up
 * gives movement back and leaves the chair with no real player.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>Sitting down on the staff chair and standing up again.</summary>
    public class SitTest : StoreTest
    {
        [Fact]
        public void InteractingWithTheStaffChairSeatsThePlayerUntilTheyStandUp()
        {
            EnterStore();
            Player player = Object.FindObjectOfType<PlayerManager>().GetLocalPlayer();
            var chair = Object.FindObjectOfType<SitActivity>().GetComponent<MultiplayerInteractionTarget>();

            Type("look Staff Chair Marker", "press InteractWithComputerPrimary", "wait 2");
            Assert.False(player.GetComponent<PlayerMovement>().enabled);
            // The chair records the local player's input authority as its occupant.
            Assert.Equal(player.Object.InputAuthority, chair.PlayerRef);
            // A seated player is within 0.3 units of the chair.
            Assert.True(Vector3.Distance(chair.transform.position, player.transform.position) < 0.3f, "at " + player.transform.position);

            Type("press StandUp", "wait 1");
            Assert.True(player.GetComponent<PlayerMovement>().enabled);
            // After standing up, the chair's PlayerRef no longer refers to a real player.
            Assert.False(chair.PlayerRef.IsRealPlayer);
        }
    }
}

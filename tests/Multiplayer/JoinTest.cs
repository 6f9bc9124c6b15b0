/*
 * Tries to join from the connect screen while no session is open, once by room code and once by
 * quick join. It checks the feedback text and that the connect screen stays loaded.
 */
using Xunit;

namespace Tests.Multiplayer
{
    public class JoinTest : MultiplayerTest
    {
        private void ToConnectScreen()
        {
            StartAt("Game Mode Selection");
            Type("click Multiplayer", "wait 1", "click Connect", "wait 1");
        }

        [Fact]
        public void ARoomCodeWithoutAGameShowsTheErrorAndStaysOnTheScreen()
        {
            ToConnectScreen();
            // One increase on digit 1 and two on digit 2 make the code 120000 that the feedback
            // names.
            Type("click Room Code", "wait 1", "click Digit 1/Increase", "click Digit 2/Increase", "click Digit 2/Increase", "click Connect", "wait 3");

            Assert.Contains("Connection Feedback: There is no game with the room code 120000.", Shown());
            Assert.True(IsLoaded("Connect Screen"));
            Type("click Cancel", "wait 1");
            Assert.True(IsLoaded("Connect or Host Screen"));
        }

        [Fact]
        public void QuickJoinWithoutAnOpenGameSaysSo()
        {
            ToConnectScreen();
            Type("click Quick Join", "wait 3");

            Assert.Contains("Connection Feedback: No open game was found.", Shown());
            Assert.True(IsLoaded("Connect Screen"));
        }
    }
}

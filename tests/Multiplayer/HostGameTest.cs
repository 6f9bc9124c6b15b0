/*
 * Hosts from the host screen after three Fewer Players clicks and Only With Room Code, then checks
 * the Fusion session: a six-digit name, at most two players, not visible, and one player present.
 * The in-game menu must show the same code.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Multiplayer
{
    public class HostGameTest : MultiplayerTest
    {
        [Fact]
        public void HostingStartsASessionWithASixDigitRoomCodeThatTheMenuShows()
        {
            ToHostScreen();
            Type("click Fewer Players", "click Fewer Players", "click Fewer Players", "click Only With Room Code");
            Assert.Contains("Maximum Player Count Value: 2", Shown());

            Type("click Host Game", "wait 6");
            Assert.True(IsLoaded("Store"));
            Fusion.SessionInfo session = HostCore.NetworkRunner.SessionInfo;
            Assert.Matches("^[0-9]{6}$", session.Name);
            Assert.Equal(2, session.MaxPlayers);
            Assert.False(session.IsVisible);
            Assert.Single(Players.GetAllPlayers());

            Type("click Confirm", "press Menu");
            Assert.Contains("Room Name Text: " + session.Name, Shown());
        }
    }
}

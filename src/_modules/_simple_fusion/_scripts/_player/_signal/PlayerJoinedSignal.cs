/*
 * Signal payload that names the player who joined the session.
 */
namespace _modules._simple_fusion._scripts._player._signal
{
	public class PlayerJoinedSignal
	{
		public Player Player;
	}
}

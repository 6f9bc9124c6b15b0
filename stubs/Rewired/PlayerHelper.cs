// Stand-in for Rewired (outside library): the players by id.
using System.Collections.Generic;

namespace Rewired
{
    public class PlayerHelper
    {
        private readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();

        public Player GetPlayer(int playerId)
        {
            Player player;
            if (!_players.TryGetValue(playerId, out player)) _players[playerId] = player = new Player();
            return player;
        }
    }
}

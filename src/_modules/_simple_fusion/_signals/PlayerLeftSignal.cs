/*
 * Signal type holding the Player it concerns; it has no behavior.
 */
using _modules._simple_fusion._scripts._player;

namespace _modules._simple_fusion._signals
{
    public class PlayerLeftSignal
    {
        public Player Player;
    }
}

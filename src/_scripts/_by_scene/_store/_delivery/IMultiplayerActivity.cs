using Fusion;

namespace _scripts._by_scene._store._delivery
{
    /// <summary>
    /// An activity that one player at a time takes up at a MultiplayerInteractionTarget.
    /// </summary>
    public interface IMultiplayerActivity
    {
        void StartForPlayer(PlayerRef playerRef);
        void StopForPlayer(PlayerRef playerRef);
    }
}

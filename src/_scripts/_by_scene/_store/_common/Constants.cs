namespace _scripts._by_scene._store._common
{
    /// <summary>
    /// Values shared in the store: how far a player reaches (as far as the interaction ray,
    /// PlayerInteractionRaycast.DISTANCE) and the names of the layers that furniture stands on.
    /// </summary>
    public static class Constants
    {
        public const float MaxPlayerReachDistance = 6f;
        public const string GroundLayer = "Ground";
        public const string DefaultLayer = "Default";
        public const string ConstructibleSurfaceLayer = "Constructible Surface";
    }
}

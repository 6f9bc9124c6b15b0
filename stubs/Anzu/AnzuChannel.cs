// Stand-in for the Anzu SDK (in-game ad service): the description of an ad channel, held only.
namespace anzu
{
    public class AnzuChannel
    {
        public string ChannelName;
        public bool AllowShrinkToFit;
        public float FallbackTimeout;
        public string FallbackClipPath;
        public float AspectRatio = 1f;
    }
}

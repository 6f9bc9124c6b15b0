// Stand-in for the Anzu SDK (in-game ad service): an ad surface; it holds its channel, plays no
// content (so OnPlaybackStarted never fires) and reports "FALLBACK" while the SDK is not running.
using System;
using UnityEngine;

namespace anzu
{
    public class AnzuAd : MonoBehaviour
    {
        public LayerMask RaycastLayerMask;

        private AnzuChannel _channel;

        public event Action OnPlaybackStarted;

        public void SetAnzuChannel(AnzuChannel channel)
        {
            _channel = channel;
        }

        public override string ToString()
        {
            return AnzuCore.State == SDKState.NotInitialized ? "FALLBACK" : base.ToString();
        }
    }
}

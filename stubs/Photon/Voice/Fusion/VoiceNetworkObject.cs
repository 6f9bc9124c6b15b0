// Stand-in for Photon Voice's Fusion integration (outside library): a player's voice object; its
// speaker is the Speaker component on it or its children (none, if the object has none).
using Fusion;
using Photon.Voice.Unity;

namespace Photon.Voice.Fusion
{
    public class VoiceNetworkObject : NetworkBehaviour
    {
        public Speaker SpeakerInUse => GetComponentInChildren<Speaker>(true);
    }
}
